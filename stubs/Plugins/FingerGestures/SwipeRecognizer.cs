// Stand-in for the FingerGestures package's SwipeRecognizer; not the package's code.
using UnityEngine;

// A swipe: one finger goes down, moves and goes up; from down to up it moved at least MinDistance
// pixels at an average speed of at least MinVelocity pixels a second, with no other finger down
// meanwhile. Its direction is the axis it moved most along (screen y points up).
public class SwipeRecognizer : DiscreteGestureRecognizer<SwipeGesture>
{
    public float MinDistance = 50f;
    public float MinVelocity = 150f;

    protected override string MessageName
    {
        get { return "OnSwipe"; }
    }

    protected override void RecognizeFinger(FingerGestures.Finger finger, bool released)
    {
        if (!released)
        {
            return;
        }

        Vector2 move = finger.Position - _startPosition;
        float distance = move.magnitude;
        float duration = Time.time - _startTime;
        bool fastEnough = duration <= 0f || distance / duration >= MinVelocity;
        if (distance >= MinDistance && fastEnough)
        {
            SwipeGesture gesture = NewGesture(new SwipeGesture(), finger);
            gesture.Move = move;
            if (Mathf.Abs(move.x) >= Mathf.Abs(move.y))
            {
                gesture.Direction = move.x > 0f ? FingerGestures.SwipeDirection.Right : FingerGestures.SwipeDirection.Left;
            }
            else
            {
                gesture.Direction = move.y > 0f ? FingerGestures.SwipeDirection.Up : FingerGestures.SwipeDirection.Down;
            }
            ResetGesture();
            RaiseEvent(gesture);
            return;
        }
        ResetGesture();
    }
}
