/*
 * Drives a virtual tool from two touches: the tracking object sits at the fingers' midpoint and
 * turns to follow the line between them. Init builds a tracking child and hangs the virtual tool
 * on it at the given offset. UpdateABT registers the tool on its first tracked frame. DisableABT
 * clears tracking, so the next update registers again and resets the up direction.
 */
using System;
using UnityEngine;

public class FingerABTTool : ABTToolBase {

    private bool isTracking = false;
    private Vector3 upDirection = Vector3.up;

    protected override void Init() {

    }

    public void Init(GameObject virtualTool, string abtName, float rotationOffset, Vector2 trackingPositionOffset) {
        this.virtualTool = virtualTool;
        this.abtName = abtName;
        this.rotationOffset = rotationOffset;
        this.trackingPositionOffset = trackingPositionOffset;

        isTracking = false;
        upDirection = Vector3.up;

        DisableVirtualTool();

        trackingObject = NGUITools.AddChild(this.gameObject);
        trackingObject.name = "Tracking Object";

        virtualTool.transform.parent = trackingObject.transform;
        virtualTool.transform.localPosition = new Vector3(trackingPositionOffset.x, trackingPositionOffset.y, 0);
        virtualTool.transform.localEulerAngles = Vector3.zero;
    }

    private void Update() {
    }

    private void DisableVirtualTool() {
    }

    private void UpdateABT() {
        if (!isTracking) {
            upDirection = Vector3.up;
            isTracking = !isTracking;
            RegisterTool();
        }

        // Assumes a camera among the parents and at least two touches; only the first camera and
        // the first two touches are used.
        Camera[] cameras = GetComponentsInParent<Camera>();

        Vector3 firstPosition = cameras[0].ScreenToWorldPoint(new Vector3(Input.touches[0].position.x, Input.touches[0].position.y));
        Vector3 secondPosition = cameras[0].ScreenToWorldPoint(new Vector3(Input.touches[1].position.x, Input.touches[1].position.y));

        //Get the direction between our fingers
        Vector3 fingerDirection = secondPosition - firstPosition;
        fingerDirection.z = 0f;
        fingerDirection.Normalize();

        //Get the perpendicular direction from the first finger to the second
        Vector3 rotationOffsetDirection = Vector3.zero;

        // Builds a vector perpendicular to the finger line, with the axis-aligned cases avoiding
        // division by zero. Otherwise (-1/x, 1/y) is used: e.g. (0.6,0.8) gives (-1.67,1.25),
        // whose dot product with it is -1 + 1 = 0. This vector is not normalised.
        if (Mathf.Approximately(fingerDirection.x, 0.0f)) {
            rotationOffsetDirection.x = -fingerDirection.y;
        }
        else if (Mathf.Approximately(fingerDirection.y, 0.0f)) {
            rotationOffsetDirection.y = -fingerDirection.x;
        }
        else {
            rotationOffsetDirection.x = -1 / (fingerDirection.x);
            rotationOffsetDirection.y = 1 / (fingerDirection.y);
        }


        //Make sure it's in the same direction
        if (Vector3.Dot(rotationOffsetDirection, upDirection) < 0f) {
            rotationOffsetDirection *= -1;
        }

        trackingObject.transform.up = fingerDirection;
        trackingObject.transform.right = -rotationOffsetDirection;
        // Only the Z rotation is kept, which holds the object flat in the 2D plane.
        trackingObject.transform.localEulerAngles = new Vector3(0, 0, trackingObject.transform.localEulerAngles.z);

        upDirection = rotationOffsetDirection;

        //Get the average between the two fingers
        firstPosition += secondPosition;
        firstPosition *= 0.5f;

        // The midpoint is moved into this object's local space, and the tracking object's own z is
        // kept.
        firstPosition = transform.InverseTransformPoint(firstPosition);

        trackingObject.transform.localPosition = new Vector3(firstPosition.x, firstPosition.y, trackingObject.transform.localPosition.z);
    }

    private void DisableABT() {
        if (isTracking) {
            isTracking = !isTracking;
        }

        LostTracking();
    }
}
