// Stand-in for the FingerGestures package's SwipeRecognizer; not the package's code.
using System.Collections.Generic;
using UnityEngine;

// A swipe: one finger goes down, moves and goes up; from down to up it moved at least MinDistance
// pixels at an average speed of at least MinVelocity pixels a second, with no other finger down
// meanwhile. Its direction is the axis it moved most along (screen y points up).
public class SwipeRecognizer : GestureRecognizerTS<SwipeGesture>
{
    public float MinDistance = 50f;
    public float MinVelocity = 150f;

    private int _finger = -1;
    private Vector2 _startPosition;
    private float _startTime;
    private GameObject _startSelection;

    protected override string MessageName
    {
        get { return "OnSwipe"; }
    }

    protected override void ResetGesture()
    {
        _finger = -1;
        _startSelection = null;
    }

    protected override void Recognize(List<FingerGestures.Finger> pressed, List<FingerGestures.Finger> down, List<FingerGestures.Finger> released)
    {
        if (_finger < 0)
        {
            if (pressed.Count == 1 && down.Count == 1)
            {
                _finger = pressed[0].Index;
                _startPosition = pressed[0].Position;
                _startTime = Time.time;
                _startSelection = PickObject(_startPosition);
            }
            return;
        }

        if (down.Count > 1)
        {
            ResetGesture();
            return;
        }

        FingerGestures.Finger finger = FingerGestures.GetFinger(_finger);
        if (!released.Contains(finger))
        {
            return;
        }

        Vector2 move = finger.Position - _startPosition;
        float distance = move.magnitude;
        float duration = Time.time - _startTime;
        bool fastEnough = duration <= 0f || distance / duration >= MinVelocity;
        if (distance >= MinDistance && fastEnough)
        {
            SwipeGesture gesture = new SwipeGesture();
            gesture.StartPosition = _startPosition;
            gesture.Position = finger.Position;
            gesture.Move = move;
            gesture.StartSelection = _startSelection;
            gesture.Selection = PickObject(finger.Position);
            gesture.Fingers = new FingerGestures.FingerList(finger);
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
