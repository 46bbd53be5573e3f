// Stand-in for the FingerGestures package's FingerGestures class (fingers read from the engine's Input, global gesture and finger events); not the package's code.
using System.Collections.Generic;
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
    public enum SwipeDirection
    {
        Right,
        Left,
        Up,
        Down
    }

    public delegate void FingerEventHandler(FingerEvent eventData);

    // One finger of the screen: a touch (Index is its fingerId) or the mouse's left button (Index 0).
    // The same object is kept for an index, so code that holds it sees its later state.
    public class Finger
    {
        public int Index { get; private set; }
        public Vector2 Position { get; internal set; }
        public bool IsDown { get; internal set; }

        internal Finger(int index)
        {
            Index = index;
        }
    }

    public interface IFingerList
    {
    }

    public class FingerList : IFingerList
    {
        private readonly List<Finger> _list = new List<Finger>();

        public FingerList(params Finger[] fingers)
        {
            _list.AddRange(fingers);
        }

        public Finger this[int index]
        {
            get { return _list[index]; }
        }
    }

    public static event Gesture.EventHandler OnGestureEvent;

    private static FingerEventHandler _onFingerEvent;

    // Finger events are raised by one FingerGestures component; a hidden one is made when the
    // first handler subscribes and there is none (recognisers do not need it).
    public static event FingerEventHandler OnFingerEvent
    {
        add
        {
            _onFingerEvent += value;
            EnsureInstance();
        }
        remove
        {
            _onFingerEvent -= value;
        }
    }

    private static FingerGestures _instance;
    private static readonly List<Finger> _fingers = new List<Finger>();
    private static bool _mouseIsFinger;

    private readonly List<Finger> _down = new List<Finger>();
    private readonly List<int> _wasDown = new List<int>();

    internal static void RaiseGestureEvent(Gesture gesture)
    {
        if (OnGestureEvent != null)
        {
            OnGestureEvent(gesture);
        }
    }

    internal static Finger GetFinger(int index)
    {
        for (int i = 0; i < _fingers.Count; i++)
        {
            if (_fingers[i].Index == index)
            {
                return _fingers[i];
            }
        }
        Finger finger = new Finger(index);
        _fingers.Add(finger);
        return finger;
    }

    // Reads this frame's fingers from Input into the shared Finger objects and lists the fingers
    // that are down. Reading twice in a frame gives the same result. Touches win over the mouse;
    // a touch that has ended or was cancelled, or is gone, is up.
    internal static void ReadFingers(List<Finger> down)
    {
        down.Clear();
        Touch[] touches = Input.touches;
        if (touches != null && touches.Length > 0)
        {
            _mouseIsFinger = false;
            for (int i = 0; i < _fingers.Count; i++)
            {
                _fingers[i].IsDown = false;
            }
            for (int i = 0; i < touches.Length; i++)
            {
                Finger finger = GetFinger(touches[i].fingerId);
                finger.Position = touches[i].position;
                bool isDown = touches[i].phase != TouchPhase.Ended && touches[i].phase != TouchPhase.Canceled;
                if (isDown && !finger.IsDown)
                {
                    finger.IsDown = true;
                    down.Add(finger);
                }
            }
            return;
        }

        for (int i = 0; i < _fingers.Count; i++)
        {
            _fingers[i].IsDown = false;
        }
        Finger mouseFinger = GetFinger(0);
        if (Input.GetMouseButton(0))
        {
            _mouseIsFinger = true;
            mouseFinger.Position = Input.mousePosition;
            mouseFinger.IsDown = true;
            down.Add(mouseFinger);
        }
        else if (_mouseIsFinger)
        {
            // The mouse button went up: the finger is lifted where the mouse is.
            mouseFinger.Position = Input.mousePosition;
        }
    }

    private static void EnsureInstance()
    {
        if (_instance == null)
        {
            GameObject go = new GameObject("FingerGestures");
            DontDestroyOnLoad(go);
            _instance = go.AddComponent<FingerGestures>();
        }
    }

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    private void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    private void Update()
    {
        if (_instance != this)
        {
            return;
        }

        ReadFingers(_down);
        List<Finger> pressed = new List<Finger>();
        for (int i = 0; i < _down.Count; i++)
        {
            if (!_wasDown.Contains(_down[i].Index))
            {
                pressed.Add(_down[i]);
            }
        }
        _wasDown.Clear();
        for (int i = 0; i < _down.Count; i++)
        {
            _wasDown.Add(_down[i].Index);
        }

        for (int i = 0; i < pressed.Count; i++)
        {
            if (_onFingerEvent != null)
            {
                FingerDownEvent e = new FingerDownEvent();
                e.Finger = pressed[i];
                _onFingerEvent(e);
            }
        }
    }
}
