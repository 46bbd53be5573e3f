// Stand-in for the FingerGestures package's gesture classes (what a recogniser reports); not the package's code.
using UnityEngine;

public enum ContinuousGesturePhase
{
    Started,
    Updated,
    Ended
}

public abstract class Gesture
{
    public delegate void EventHandler(Gesture gesture);

    public Vector2 Position { get; internal set; }
    public Vector2 StartPosition { get; internal set; }
    public GameObject StartSelection { get; internal set; }
    public GameObject Selection { get; internal set; }
    public FingerGestures.FingerList Fingers { get; internal set; }
}

public abstract class DiscreteGesture : Gesture
{
}

public abstract class ContinuousGesture : Gesture
{
    public ContinuousGesturePhase Phase { get; internal set; }
}

public class TapGesture : DiscreteGesture
{
}

public class SwipeGesture : DiscreteGesture
{
    public FingerGestures.SwipeDirection Direction { get; internal set; }

    // From where the finger went down to where it was lifted, in pixels.
    public Vector2 Move { get; internal set; }
}

public class DragGesture : ContinuousGesture
{
    // The move since the last report of this drag, in pixels.
    public Vector2 DeltaMove { get; internal set; }
}

public class PinchGesture : ContinuousGesture
{
    // The change of the distance between the two fingers since the last report, in pixels
    // (positive when they move apart).
    public float Delta { get; internal set; }
}
