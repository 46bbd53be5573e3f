/*
 * Feeds twist settings into the UI texture's shader on each render, in edit mode too, once the
 * texture has a draw call.
 */
using UnityEngine;

[AddComponentMenu("Ultra Agents/Twist Behaviour")]
[ExecuteInEditMode()]
public class TwistBehaviour : MonoBehaviour {

  public float TwistFactor;


  public Vector2 TwistCenter;

  public bool ReverseDirection;

  protected UITexture backgroundTexture;
  protected Material renderMat;

  public bool updateShader = true;

  protected virtual void Awake() {
      backgroundTexture = GetComponent<UITexture>();
  }

    protected virtual void OnRenderObject() {
        if(backgroundTexture.drawCall == null) {
          return;
        }
      // The factor is negated unless ReverseDirection is set; when the factor is about zero, the
      // centre is sent as (-1,-1).
      backgroundTexture.drawCall.dynamicMaterial.SetFloat("_TwistFactor", TwistFactor * (ReverseDirection ? 1 : -1));
      backgroundTexture.drawCall.dynamicMaterial.SetVector("_TwistCenter", Mathf.Approximately(TwistFactor, 0.0f) ? -Vector2.one : TwistCenter);
    }
}
