/*
 * Lets a float Depth, set from the inspector or an animation and applied in edit mode too, drive
 * the depth of the UISprite on this object or, if there is none, its UIPanel. Awake copies the
 * current depth into Depth. LateUpdate writes back the floored value whenever Depth changes.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DepthController : MonoBehaviour
{
    public float Depth;
    private UISprite _UISprite;
    private UIPanel _UIPanel;
    private int _currentDepth;

    protected void Awake()
    {
        _UISprite = GetComponent<UISprite>();
        _UIPanel = GetComponent<UIPanel>();

        if (_UISprite != null)
        {
            _currentDepth = _UISprite.depth;
        }
        else if (_UIPanel != null)
        {
            _currentDepth = _UIPanel.depth;
        }
        else
        {
            Debug.LogError("There is no UISprite or UIPanel component on " + name);
        }
        Depth = _currentDepth;
    }

    protected void LateUpdate()
    { 
        // A Depth of 3.7 is written as 3, so it never equals _currentDepth and is reapplied every
        // frame.
        if (Depth != _currentDepth)
        {
            if (_UISprite != null)
            {
                _UISprite.depth = Mathf.FloorToInt(Depth);
            }
            else if (_UIPanel != null)
            {
                _UIPanel.depth = Mathf.FloorToInt(Depth);
            }
            _currentDepth = Mathf.FloorToInt(Depth);
        }
    }
}
