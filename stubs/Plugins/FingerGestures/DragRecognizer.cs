// Stand-in for the FingerGestures package's DragRecognizer; not the package's code.
using System.Collections.Generic;
using UnityEngine;

// A drag follows one finger alone on the screen: Started once it is more than MoveTolerance pixels
// from where it went down (DeltaMove: the move so far), Updated in each later frame in which it
// moved (DeltaMove: that frame's move), Ended when it goes up or a second finger comes down.
public class DragRecognizer : GestureRecognizerTS<DragGesture>
{
    public float MoveTolerance = 5f;

    private int _finger = -1;
    private Vector2 _startPosition;
    private Vector2 _lastPosition;
    private GameObject _startSelection;
    private DragGesture _gesture;

    protected override string MessageName
    {
        get { return "OnDrag"; }
    }

    protected override void ResetGesture()
    {
        _finger = -1;
        _startSelection = null;
        _gesture = null;
    }

    protected override void Recognize(List<FingerGestures.Finger> pressed, List<FingerGestures.Finger> down, List<FingerGestures.Finger> released)
    {
        if (_finger < 0)
        {
            if (pressed.Count == 1 && down.Count == 1)
            {
                _finger = pressed[0].Index;
                _startPosition = pressed[0].Position;
                _lastPosition = _startPosition;
                _startSelection = PickObject(_startPosition);
            }
            return;
        }

        FingerGestures.Finger finger = FingerGestures.GetFinger(_finger);
        DragGesture gesture = _gesture;

        if (released.Contains(finger) || down.Count > 1)
        {
            if (gesture != null)
            {
                gesture.Phase = ContinuousGesturePhase.Ended;
                gesture.DeltaMove = finger.Position - _lastPosition;
                gesture.Position = finger.Position;
                ResetGesture();
                RaiseEvent(gesture);
            }
            else
            {
                ResetGesture();
            }
            return;
        }

        if (gesture == null)
        {
            if (Vector2.Distance(finger.Position, _startPosition) > MoveTolerance)
            {
                gesture = new DragGesture();
                gesture.Phase = ContinuousGesturePhase.Started;
                gesture.StartPosition = _startPosition;
                gesture.Position = finger.Position;
                gesture.DeltaMove = finger.Position - _startPosition;
                gesture.StartSelection = _startSelection;
                gesture.Selection = _startSelection;
                gesture.Fingers = new FingerGestures.FingerList(finger);
                _gesture = gesture;
                _lastPosition = finger.Position;
                RaiseEvent(gesture);
            }
            return;
        }

        Vector2 delta = finger.Position - _lastPosition;
        if (delta.x != 0f || delta.y != 0f)
        {
            gesture.Phase = ContinuousGesturePhase.Updated;
            gesture.Position = finger.Position;
            gesture.DeltaMove = delta;
            _lastPosition = finger.Position;
            RaiseEvent(gesture);
        }
    }
}
