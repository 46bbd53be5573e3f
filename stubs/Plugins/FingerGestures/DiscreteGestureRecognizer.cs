// Stand-in for the FingerGestures package's DiscreteGestureRecognizer; not the package's code.
using System.Collections.Generic;
using UnityEngine;

// Follows one finger from the frame it goes down, alone, until a second finger comes down or
// RecognizeFinger lets it go; the tap and the swipe are both read off that one finger.
public abstract class DiscreteGestureRecognizer<T> : GestureRecognizerTS<T> where T : DiscreteGesture
{
    protected int _finger = -1;
    protected Vector2 _startPosition;
    protected float _startTime;
    protected GameObject _startSelection;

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

        RecognizeFinger(FingerGestures.GetFinger(_finger), released.Contains(FingerGestures.GetFinger(_finger)));
    }

    // Called each frame for the followed finger; released is true in the frame it goes up.
    protected abstract void RecognizeFinger(FingerGestures.Finger finger, bool released);

    // The gesture's common part: where it started and ended, the objects there, its finger.
    protected T NewGesture(T gesture, FingerGestures.Finger finger)
    {
        gesture.StartPosition = _startPosition;
        gesture.Position = finger.Position;
        gesture.StartSelection = _startSelection;
        gesture.Selection = PickObject(finger.Position);
        gesture.Fingers = new FingerGestures.FingerList(finger);
        return gesture;
    }
}
