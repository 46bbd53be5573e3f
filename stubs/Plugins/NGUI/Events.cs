// Stand-in for NGUI's input side (UICamera, UIEventListener, UIButton, UIImageButton, UIButtonMessage, UIDragObject); not NGUI's code.
using System.Collections.Generic;
using UnityEngine;

// NGUI tells an object about touches by messages sent to it: OnPress(bool), OnClick(), OnDrag(Vector2),
// and others that nothing here hears. There is no screen to touch here: the host (or a test)
// sends them, e.g. go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver), or calls
// UICamera.Tap(go), which sends what a finger's tap on that object would.
public class UICamera : MonoBehaviour
{
    // The object under the mouse, if any (the host may set it).
    public static GameObject hoveredObject;

    public static bool IsHighlighted(GameObject go)
    {
        return hoveredObject != null && hoveredObject == go;
    }

    // Whether a touch can reach the object: it is active, and if it has colliders, one of them is on.
    public static bool IsTouchable(GameObject go)
    {
        if (go == null || !go.activeInHierarchy)
        {
            return false;
        }
        return NGUIButtonState.CollidersOn(go, true);
    }

    // Sends the press, the release and the click of a tap on the object; false if the object cannot be touched.
    public static bool Tap(GameObject go)
    {
        if (!IsTouchable(go))
        {
            return false;
        }
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        if (go != null)
        {
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        }
        if (go != null && go.activeInHierarchy)
        {
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
        return true;
    }
}

// Turns the messages that its object receives into calls of its public delegate fields.
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onPress;

    private void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    private void OnPress(bool isPressed)
    {
        if (onPress != null)
        {
            onPress(gameObject, isPressed);
        }
    }

    // The object's listener, added if it has none.
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }
}

// Shared by the buttons: a button is enabled while its colliders are (or, with none, while it was not
// switched off).
internal static class NGUIButtonState
{
    internal static bool Get(MonoBehaviour button, bool flag)
    {
        if (!button.enabled)
        {
            return false;
        }
        return CollidersOn(button.gameObject, flag);
    }

    // Whether one of the object's colliders is on; none, when it has no collider.
    internal static bool CollidersOn(GameObject go, bool none)
    {
        Collider[] colliders = go.GetComponents<Collider>();
        if (colliders.Length == 0)
        {
            return none;
        }
        foreach (Collider c in colliders)
        {
            if (c.enabled)
            {
                return true;
            }
        }
        return false;
    }

    internal static void Set(MonoBehaviour button, bool value)
    {
        foreach (Collider c in button.GetComponents<Collider>())
        {
            c.enabled = value;
        }
    }
}

// A button: on a click while enabled it runs its onClick delegates.
public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    private bool mEnabled = true;

    public bool isEnabled
    {
        get { return NGUIButtonState.Get(this, mEnabled); }
        set
        {
            mEnabled = value;
            NGUIButtonState.Set(this, value);
        }
    }

    private void OnClick()
    {
        if (isEnabled)
        {
            EventDelegate.Execute(onClick);
        }
    }
}

// A button that shows one sprite of its atlas for each state (normal, hover, pressed, disabled).
public class UIImageButton : MonoBehaviour
{
    public UISprite target;
    public string normalSprite;
    public string hoverSprite;
    public string disabledSprite;

    private bool mEnabled = true;

    public bool isEnabled
    {
        get { return NGUIButtonState.Get(this, mEnabled); }
        set
        {
            mEnabled = value;
            NGUIButtonState.Set(this, value);
            UpdateImage();
        }
    }

    private void Awake()
    {
        if (target == null)
        {
            target = GetComponentInChildren<UISprite>();
        }
    }

    private void OnEnable()
    {
        UpdateImage();
    }

    private void UpdateImage()
    {
        if (target == null)
        {
            return;
        }
        if (isEnabled)
        {
            Show(UICamera.IsHighlighted(gameObject) ? hoverSprite : normalSprite);
        }
        else
        {
            Show(string.IsNullOrEmpty(disabledSprite) ? normalSprite : disabledSprite);
        }
    }

    private void Show(string sprite)
    {
        if (target != null && !string.IsNullOrEmpty(sprite))
        {
            target.spriteName = sprite;
            target.MakePixelPerfect();
        }
    }

    private void OnPress(bool pressed)
    {
        if (isEnabled && !pressed)
        {
            Show(UICamera.IsHighlighted(gameObject) ? hoverSprite : normalSprite);
        }
    }
}

// Sends functionName (with its own object as the value) to target, or to its own object, on a click.
public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease,
        OnDoubleClick,
    }

    // Not filled on a blank placeholder, so that the message goes to the object itself.
    [System.NonSerialized] public GameObject target;
    public string functionName;

    private void OnClick()
    {
        if (enabled && !string.IsNullOrEmpty(functionName))
        {
            GameObject receiver = target != null ? target : gameObject;
            receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
}

// Drags its target with the finger: while pressed (mPressed), each OnDrag moves the target by the drag.
public class UIDragObject : MonoBehaviour
{
    public Transform target;
    public bool mPressed;

    private void OnPress(bool pressed)
    {
        mPressed = pressed;
    }

    private void OnDrag(Vector2 delta)
    {
        if (!enabled || target == null)
        {
            return;
        }
        target.localPosition = target.localPosition + new Vector3(delta.x, delta.y, 0f);
    }
}
