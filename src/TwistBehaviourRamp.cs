/*
 * Twist behaviour that only adds an inspector ramp texture field.
 */
using UnityEngine;

[AddComponentMenu("Ultra Agents/Twist Behaviour Ramp")]
public class TwistBehaviourRamp : TwistBehaviour {
  public Texture rampTexture;
}
