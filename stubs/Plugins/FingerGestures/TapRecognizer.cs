// Stand-in for the FingerGestures package's TapRecognizer; not the package's code.
using System.Collections.Generic;
using UnityEngine;

// A tap: one finger goes down and up again within MaxDuration seconds, never more than
// MoveTolerance pixels from where it went down, with no other finger down meanwhile.
public class TapRecognizer : GestureRecognizerTS<TapGesture>
{
    public float MoveTolerance = 20f;
    public float MaxDuration = 0.5f;

    private int _finger = -1;
    private Vector2 _startPosition;
    private float _startTime;
    private GameObject _startSelection;

    protected override string MessageName
    {
        get { return "OnTap"; }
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
        if (Vector2.Distance(finger.Position, _startPosition) > MoveTolerance || Time.time - _startTime > MaxDuration)
        {
            ResetGesture();
            return;
        }

        if (released.Contains(finger))
        {
            TapGesture gesture = new TapGesture();
            gesture.StartPosition = _startPosition;
            gesture.Position = finger.Position;
            gesture.StartSelection = _startSelection;
            gesture.Selection = PickObject(finger.Position);
            gesture.Fingers = new FingerGestures.FingerList(finger);
            ResetGesture();
            RaiseEvent(gesture);
        }
    }
}
