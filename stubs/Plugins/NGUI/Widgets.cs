// Stand-in for NGUI's widgets (UIRect, UIWidget, UISprite, UITexture, UIAtlas, UISpriteData, UISpriteAnimation); not NGUI's code.
using System.Collections.Generic;
using UnityEngine;

// Something drawn in the UI, or a panel of such things: it has an alpha and a transform.
public abstract class UIRect : MonoBehaviour
{
    public Transform cachedTransform { get { return transform; } }

    public abstract float alpha { get; set; }

    // Called when the object was moved under another parent; the panel is looked up on use, so nothing is kept.
    public virtual void ParentHasChanged()
    {
    }
}

// A rectangle of the UI: colour, alpha, size (100 by 100 to start), depth and pivot. Nothing is drawn: the
// state is kept for the code (and the host) to read.
public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth;
    [SerializeField] protected Material mMat;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = Mathf.Clamp01(value); }
    }

    // The alpha that shows: the widget's own times its panel's.
    public float finalAlpha
    {
        get
        {
            UIPanel p = panel;
            return p != null ? alpha * p.alpha : alpha;
        }
    }

    // The nearest panel on this object or above it.
    public UIPanel panel
    {
        get
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                UIPanel[] panels = t.GetComponents<UIPanel>();
                if (panels.Length > 0)
                {
                    return panels[0];
                }
            }
            return null;
        }
    }

    public virtual int width
    {
        get { return mWidth; }
        set { mWidth = Mathf.Max(0, value); }
    }

    public virtual int height
    {
        get { return mHeight; }
        set { mHeight = Mathf.Max(0, value); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public Pivot pivot
    {
        get { return mPivot; }
        set { mPivot = value; }
    }

    // Where the pivot sits in the rectangle: (0,0) bottom left, (1,1) top right.
    public Vector2 pivotOffset
    {
        get
        {
            float x = (mPivot == Pivot.TopLeft || mPivot == Pivot.Left || mPivot == Pivot.BottomLeft) ? 0f
                : (mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight) ? 1f : 0.5f;
            float y = (mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight) ? 0f
                : (mPivot == Pivot.TopLeft || mPivot == Pivot.Top || mPivot == Pivot.TopRight) ? 1f : 0.5f;
            return new Vector2(x, y);
        }
    }

    public virtual Material material
    {
        get { return mMat; }
        set { mMat = value; }
    }

    // Widgets are never batched into draw calls here, as before NGUI's first render.
    public UIDrawCall drawCall
    {
        get { return null; }
    }

    // The four corners in local space: bottom left, top left, top right, bottom right.
    public Vector3[] localCorners
    {
        get
        {
            Vector2 po = pivotOffset;
            float x0 = -po.x * width;
            float y0 = -po.y * height;
            float x1 = x0 + width;
            float y1 = y0 + height;
            return new Vector3[]
            {
                new Vector3(x0, y0, 0f),
                new Vector3(x0, y1, 0f),
                new Vector3(x1, y1, 0f),
                new Vector3(x1, y0, 0f),
            };
        }
    }

    public virtual Vector3[] worldCorners
    {
        get
        {
            Vector3[] corners = localCorners;
            for (int i = 0; i < corners.Length; i++)
            {
                corners[i] = transform.TransformPoint(corners[i]);
            }
            return corners;
        }
    }

    // Nothing is cached for drawing, so there is nothing to rebuild.
    public virtual void MarkAsChanged()
    {
    }

    // Whole-pixel position; the subclasses also take their art's size.
    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
    }
}

public class UISprite : UIWidget
{
    // Not filled on a blank placeholder: a blank sprite has no atlas.
    private UIAtlas mAtlas;
    [SerializeField] private string mSpriteName = "";
    [SerializeField] private float mFillAmount = 1f;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { mAtlas = value; }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }

    // Takes the size that the atlas gives the sprite, where it knows it.
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        UISpriteData sd = mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
        if (sd != null && sd.width > 0 && sd.height > 0)
        {
            width = sd.width;
            height = sd.height;
        }
    }
}

public class UITexture : UIWidget
{
    [SerializeField] private Texture mTexture;

    public Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }

    // Takes the texture's size (a blank placeholder texture has none, so the size stays).
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mTexture != null && mTexture.width > 0 && mTexture.height > 0)
        {
            width = mTexture.width;
            height = mTexture.height;
        }
    }
}

public class UISpriteData
{
    public string name = "Sprite";
    public int width;
    public int height;
}

// A sheet of named sprites.
public class UIAtlas : MonoBehaviour
{
    [SerializeField] private List<UISpriteData> mSprites = new List<UISpriteData>();

    public List<UISpriteData> spriteList
    {
        get { return mSprites; }
        set { mSprites = value ?? new List<UISpriteData>(); }
    }

    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        foreach (UISpriteData sd in mSprites)
        {
            if (sd != null && sd.name == name)
            {
                return sd;
            }
        }
        return null;
    }
}

// Plays the sprites of the sprite's atlas whose names start with namePrefix (sorted by name), mFPS per second.
[RequireComponent(typeof(UISprite))]
public class UISpriteAnimation : MonoBehaviour
{
    [SerializeField] protected int mFPS = 30;
    [SerializeField] protected string mPrefix = "";
    [SerializeField] protected bool mLoop = true;

    protected UISprite mSprite;
    protected float mDelta;
    protected int mIndex;
    protected bool mActive = true;
    protected List<string> mSpriteNames = new List<string>();

    public string namePrefix
    {
        get { return mPrefix; }
        set
        {
            if (mPrefix != value)
            {
                mPrefix = value;
                RebuildSpriteList();
            }
        }
    }

    public bool loop
    {
        get { return mLoop; }
        set { mLoop = value; }
    }

    // Index of the frame shown.
    public int currentIndex { get { return mIndex; } }

    protected virtual void Start()
    {
        RebuildSpriteList();
    }

    protected virtual void Update()
    {
        if (!mActive || mSprite == null || mSpriteNames.Count < 2 || mFPS <= 0)
        {
            return;
        }
        mDelta += Time.deltaTime;
        float rate = 1f / mFPS;
        if (mDelta > rate)
        {
            mDelta -= rate;
            mIndex++;
            if (mIndex >= mSpriteNames.Count)
            {
                mIndex = 0;
                mActive = mLoop;
            }
            if (mActive)
            {
                mSprite.spriteName = mSpriteNames[mIndex];
                mSprite.MakePixelPerfect();
            }
        }
    }

    public void RebuildSpriteList()
    {
        if (mSprite == null)
        {
            mSprite = GetComponent<UISprite>();
        }
        mSpriteNames.Clear();
        if (mSprite != null && mSprite.atlas != null)
        {
            foreach (UISpriteData sd in mSprite.atlas.spriteList)
            {
                if (sd != null && (string.IsNullOrEmpty(mPrefix) || sd.name.StartsWith(mPrefix)))
                {
                    mSpriteNames.Add(sd.name);
                }
            }
            mSpriteNames.Sort();
        }
    }

    // Back to the first frame, playing.
    public void Reset()
    {
        mActive = true;
        mIndex = 0;
        mDelta = 0f;
        if (mSprite != null && mSpriteNames.Count > 0)
        {
            mSprite.spriteName = mSpriteNames[0];
            mSprite.MakePixelPerfect();
        }
    }
}
