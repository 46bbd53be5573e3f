// Stand-in for the FingerGestures package's TapRecognizer; not the package's code.
using UnityEngine;

// A tap: one finger goes down and up again within MaxDuration seconds, never more than
// MoveTolerance pixels from where it went down, with no other finger down meanwhile.
public class TapRecognizer : DiscreteGestureRecognizer<TapGesture>
{
    public float MoveTolerance = 20f;
    public float MaxDuration = 0.5f;

    protected override string MessageName
    {
        get { return "OnTap"; }
    }

    protected override void RecognizeFinger(FingerGestures.Finger finger, bool released)
    {
        if (Vector2.Distance(finger.Position, _startPosition) > MoveTolerance || Time.time - _startTime > MaxDuration)
        {
            ResetGesture();
            return;
        }

        if (released)
        {
            TapGesture gesture = NewGesture(new TapGesture(), finger);
            ResetGesture();
            RaiseEvent(gesture);
        }
    }
}
