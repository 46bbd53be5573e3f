// Stand-in for the FingerGestures package's PinchRecognizer; not the package's code.
using System.Collections.Generic;
using UnityEngine;

// A pinch follows the first two fingers down: Started once their distance has changed by at least
// MinDelta pixels (Delta: the change so far), Updated in each later frame in which it changed
// (Delta: that frame's change), Ended when either goes up. Position is the point between them.
public class PinchRecognizer : GestureRecognizerTS<PinchGesture>
{
    public float MinDelta = 5f;

    private int _fingerA = -1;
    private int _fingerB = -1;
    private float _startDistance;
    private float _lastDistance;
    private Vector2 _startPosition;
    private GameObject _startSelection;
    private PinchGesture _gesture;

    protected override string MessageName
    {
        get { return "OnPinch"; }
    }

    protected override void ResetGesture()
    {
        _fingerA = -1;
        _fingerB = -1;
        _startSelection = null;
        _gesture = null;
    }

    protected override void Recognize(List<FingerGestures.Finger> pressed, List<FingerGestures.Finger> down, List<FingerGestures.Finger> released)
    {
        if (_fingerA < 0)
        {
            if (down.Count >= 2 && pressed.Count > 0)
            {
                _fingerA = down[0].Index;
                _fingerB = down[1].Index;
                _startDistance = Vector2.Distance(down[0].Position, down[1].Position);
                _lastDistance = _startDistance;
                _startPosition = (down[0].Position + down[1].Position) * 0.5f;
                _startSelection = PickObject(_startPosition);
            }
            return;
        }

        FingerGestures.Finger a = FingerGestures.GetFinger(_fingerA);
        FingerGestures.Finger b = FingerGestures.GetFinger(_fingerB);
        PinchGesture gesture = _gesture;
        Vector2 middle = (a.Position + b.Position) * 0.5f;

        if (released.Contains(a) || released.Contains(b))
        {
            if (gesture != null)
            {
                gesture.Phase = ContinuousGesturePhase.Ended;
                gesture.Position = middle;
                gesture.Delta = 0f;
                ResetGesture();
                RaiseEvent(gesture);
            }
            else
            {
                ResetGesture();
            }
            return;
        }

        float distance = Vector2.Distance(a.Position, b.Position);
        if (gesture == null)
        {
            if (Mathf.Abs(distance - _startDistance) >= MinDelta)
            {
                gesture = new PinchGesture();
                gesture.Phase = ContinuousGesturePhase.Started;
                gesture.StartPosition = _startPosition;
                gesture.Position = middle;
                gesture.Delta = distance - _startDistance;
                gesture.StartSelection = _startSelection;
                gesture.Selection = _startSelection;
                gesture.Fingers = new FingerGestures.FingerList(a, b);
                _gesture = gesture;
                _lastDistance = distance;
                RaiseEvent(gesture);
            }
            return;
        }

        if (distance != _lastDistance)
        {
            gesture.Phase = ContinuousGesturePhase.Updated;
            gesture.Position = middle;
            gesture.Delta = distance - _lastDistance;
            _lastDistance = distance;
            RaiseEvent(gesture);
        }
    }
}
