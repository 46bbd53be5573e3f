// Stand-in for the FingerGestures package's finger events (FingerEvent, FingerDownEvent); not the package's code.
public class FingerEvent
{
    public FingerGestures.Finger Finger { get; internal set; }
}

public class FingerDownEvent : FingerEvent
{
}
