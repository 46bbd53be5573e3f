// Stand-in for the FingerGestures package's gesture recogniser bases (GestureRecognizer, GestureRecognizerTS<T>); not the package's code.
using System;
using System.Collections.Generic;
using UnityEngine;

// A recogniser reads the fingers each frame in its Update (so a disabled one recognises nothing)
// and hands the fingers that went down, are down and went up to its rules.
public abstract class GestureRecognizer : MonoBehaviour
{
    [NonSerialized] private List<FingerGestures.Finger> _down = new List<FingerGestures.Finger>();
    [NonSerialized] private List<int> _wasDown = new List<int>();
    [NonSerialized] private bool _primed;

    // The message sent with the gesture to this object and to the selected object.
    protected abstract string MessageName { get; }

    // pressed: went down this frame; down: down now (pressed included); released: went up this frame.
    protected abstract void Recognize(List<FingerGestures.Finger> pressed, List<FingerGestures.Finger> down, List<FingerGestures.Finger> released);

    // Drops a gesture in progress.
    protected abstract void ResetGesture();

    protected virtual void OnEnable()
    {
        _down = new List<FingerGestures.Finger>();
        _wasDown = new List<int>();
        _primed = false;
    }

    protected virtual void OnDisable()
    {
        _primed = false;
        ResetGesture();
    }

    protected virtual void Update()
    {
        FingerGestures.ReadFingers(_down);

        List<FingerGestures.Finger> pressed = new List<FingerGestures.Finger>();
        List<FingerGestures.Finger> released = new List<FingerGestures.Finger>();
        for (int i = 0; i < _down.Count; i++)
        {
            if (!_wasDown.Contains(_down[i].Index))
            {
                pressed.Add(_down[i]);
            }
        }
        for (int i = 0; i < _wasDown.Count; i++)
        {
            bool stillDown = false;
            for (int j = 0; j < _down.Count; j++)
            {
                if (_down[j].Index == _wasDown[i])
                {
                    stillDown = true;
                }
            }
            if (!stillDown)
            {
                released.Add(FingerGestures.GetFinger(_wasDown[i]));
            }
        }
        _wasDown.Clear();
        for (int i = 0; i < _down.Count; i++)
        {
            _wasDown.Add(_down[i].Index);
        }

        // Fingers already down when the recogniser starts (or is enabled again) are not its own.
        if (!_primed)
        {
            _primed = true;
            return;
        }

        Recognize(pressed, new List<FingerGestures.Finger>(_down), released);
    }

    // The object under a screen point, found by the ScreenRaycaster on this object; null without one.
    protected GameObject PickObject(Vector2 screenPosition)
    {
        ScreenRaycaster raycaster = GetComponent<ScreenRaycaster>();
        if (raycaster == null)
        {
            return null;
        }
        return raycaster.Pick(screenPosition);
    }

    protected void SendGestureMessage(Gesture gesture)
    {
        gameObject.SendMessage(MessageName, gesture, SendMessageOptions.DontRequireReceiver);
        GameObject selection = gesture.Selection;
        if (selection != null && selection != gameObject)
        {
            selection.SendMessage(MessageName, gesture, SendMessageOptions.DontRequireReceiver);
        }
    }
}

public abstract class GestureRecognizerTS<T> : GestureRecognizer where T : Gesture
{
    public delegate void GestureEventHandler(T gesture);

    [field: NonSerialized]
    public event GestureEventHandler OnGesture;

    // Tells the recogniser's listeners, then FingerGestures' global listeners, then sends the message.
    protected void RaiseEvent(T gesture)
    {
        if (OnGesture != null)
        {
            OnGesture(gesture);
        }
        FingerGestures.RaiseGestureEvent(gesture);
        if (this != null)
        {
            SendGestureMessage(gesture);
        }
    }
}
