/*
 * Twist tool variant with empty Start and Update hooks.
 */
using UnityEngine;

public class FingerABTTwistTool : ABTToolTwist {

    void Start() {

    }

    void Update() {

    }
}
