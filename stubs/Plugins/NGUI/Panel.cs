// Stand-in for NGUI's UIPanel, UIRoot, UIAnchor and UIDrawCall (panel alpha and clipping, root scale); not NGUI's code.
using System.Collections.Generic;
using UnityEngine;

// A panel holds the widgets below it: its alpha multiplies theirs (UIWidget.finalAlpha), and it keeps its
// clipping. Nested panels keep their own alpha.
public class UIPanel : UIRect
{
    [SerializeField] private float mAlpha = 1f;
    [SerializeField] private UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    [SerializeField] private Vector4 mClipRange = Vector4.zero;
    [SerializeField] private Vector2 mClipSoftness = new Vector2(4f, 4f);
    [SerializeField] private int mDepth;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public UIDrawCall.Clipping clipping
    {
        get { return mClipping; }
        set { mClipping = value; }
    }

    // Centre x, y and size z (width), w (height) of the clipped area, in the panel's space.
    public Vector4 clipRange
    {
        get { return mClipRange; }
        set { mClipRange = value; }
    }

    public Vector2 clipSoftness
    {
        get { return mClipSoftness; }
        set { mClipSoftness = value; }
    }
}

// The top of a UI: it scales itself so that activeHeight pixels fill the height of the view (2 units).
public class UIRoot : MonoBehaviour
{
    public enum Scaling
    {
        PixelPerfect,
        FixedSize,
        FixedSizeOnMobiles,
    }

    public static List<UIRoot> list = new List<UIRoot>();

    public Scaling scalingStyle = Scaling.PixelPerfect;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;

    // Height of the UI in its own pixels: the screen's height (within min..max), or manualHeight when fixed
    // (the device here is a tablet, so FixedSizeOnMobiles is fixed too).
    public int activeHeight
    {
        get
        {
            if (scalingStyle == Scaling.FixedSize || scalingStyle == Scaling.FixedSizeOnMobiles)
            {
                return Mathf.Max(2, manualHeight);
            }
            return Mathf.Max(2, Mathf.Clamp(Screen.height, minimumHeight, maximumHeight));
        }
    }

    private void OnEnable()
    {
        if (!list.Contains(this))
        {
            list.Add(this);
        }
    }

    private void OnDisable()
    {
        list.Remove(this);
    }

    private void Start()
    {
        UpdateScale();
    }

    private void Update()
    {
        UpdateScale();
    }

    private void UpdateScale()
    {
        float size = 2f / activeHeight;
        Vector3 ls = transform.localScale;
        if (!(Mathf.Approximately(ls.x, size) && Mathf.Approximately(ls.y, size) && Mathf.Approximately(ls.z, size)))
        {
            transform.localScale = new Vector3(size, size, size);
        }
    }
}

// Keeps where its object should sit on the screen (side, offsets, camera). There is no screen to lay
// out here, so it does not move the object.
public class UIAnchor : MonoBehaviour
{
    // Not filled on a blank placeholder (no camera or container is made up for it).
    [System.NonSerialized] public Camera uiCamera;
    public Vector2 pixelOffset = Vector2.zero;
}

// A batch of widgets drawn together. Nothing is drawn here, so widgets have none (UIWidget.drawCall is null).
public class UIDrawCall : MonoBehaviour
{
    public enum Clipping
    {
        None,
        SoftClip,
    }

    public int renderQueue = 3000;

    private Material mDynamicMat;

    public Material dynamicMaterial
    {
        get
        {
            if (mDynamicMat == null)
            {
                mDynamicMat = new Material();
            }
            return mDynamicMat;
        }
    }

    public int finalRenderQueue
    {
        get { return renderQueue; }
    }
}
