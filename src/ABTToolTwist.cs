/*
 * Tracks a twisting gesture from the tool's active position edges and reports its progress. Each
 * orientation update places the tracking object at the first edge's midpoint in NGUI space. It
 * then follows whichever edge's angle is closest to the previous one and sums the small
 * frame-to-frame angle changes. Progress goes out through the static OnTwistUpdate event. Once the
 * sum passes a quarter turn, OnTwistComplete fires and later updates return early until ResetTwist
 * clears the flag.
 */
using System;
using UnityEngine;

public class ABTToolTwist : ABTToolBase {

    /// <summary>
    /// Signed running total of degrees turned; cleared by ResetTwist and LostTracking.
    /// </summary>
    private float accumulateAngle = 0f;
    private bool twistCompleted = false;
    private static ABTToolTwist instance;

    public static event Action<float, Vector2> OnTwistUpdate;
    public static event Action OnTwistComplete;

    private bool started = false;
    private ABTEdge prevEdge = null;
    private ABTEdge currentEdge = null;

    /// <summary>
    /// Divisor of a full turn: with 4, the twist completes past 360 / 4 = 90 degrees.
    /// </summary>
    private float twistSegment = 4f;

    protected override void Awake() {
        instance = this;
    }

    protected override void Init() {
        base.Init();
    }

    public static ABTToolTwist GetTwistTool() {
        return instance;
    }

    /// <summary>
    /// Accepts an input edge when its length lies strictly within forgiveness of a remaining
    /// combination (e.g. 100 and 5 give 95 to 105) and the hypotenuse flags agree. With more than
    /// three cloud points and two-finger mode off, only hypotenuse edges are matched for position
    /// and orientation. The first match is consumed and the search stops.
    /// </summary>
    protected override void CheckInputAgainstCloud(ABTEdge inputEdge) {
        for (int i = 0; i < pointCombinationsRemaining.Count; i++) {
            if (inputEdge.edgeDistance < pointCombinationsRemaining[i].edgeDistance + forgiveness &&
                inputEdge.edgeDistance > pointCombinationsRemaining[i].edgeDistance - forgiveness) {
                if (pointCombinationsRemaining[i].isHypotenuse != inputEdge.isHypotenuse)
                    continue;

                if (pointCloud.Count > 3 && !twoFingerEnabled) {
                    if (inputEdge.isHypotenuse == true) {
                        MatchPositionEdges(inputEdge, pointCombinationsRemaining[i]);
                    }
                    if (inputEdge.isHypotenuse == true) {
                        MatchOrientationEdges(inputEdge, pointCombinationsRemaining[i]);
                    }
                } else {
                    MatchPositionEdges(inputEdge, pointCombinationsRemaining[i]);
                    MatchOrientationEdges(inputEdge, pointCombinationsRemaining[i]);
                }

                pointCombinationsRemaining.RemoveAt(i);
                break;
            }
        }
    }

    protected override void UpdateTrackingObjectOrientation() {
        Vector2 trackingPosition = new Vector2();
        Vector3 eulerAngles = new Vector3();

        for (int i = 0; i < activePositionEdges.Count; i++) {
            if (i == 0) {
                // Midpoint of the first edge, shifted so the screen centre is the origin; e.g. x
                // 500 and 600 on a 1024-wide screen give 550 - 512 = 38.
                trackingPosition = new Vector2((activePositionEdges[i].pointA.pointPosition.x + activePositionEdges[i].pointB.pointPosition.x) / 2 - (Screen.width / 2),
                                               (activePositionEdges[i].pointA.pointPosition.y + activePositionEdges[i].pointB.pointPosition.y) / 2 - (Screen.height / 2));
            }
        }

        // Converts screen pixels to NGUI units.
        trackingPosition = new Vector2(trackingPosition.x / PersistentData.screenToNGUIW, trackingPosition.y / PersistentData.screenToNGUIH);

        if (twistCompleted == true)
            return;

        for (int i = 0; i < activePositionEdges.Count; i++) {
            if ((started == false || prevEdge == null) && i == 0) {
                eulerAngles.z = GetAngleOfLineBetweenTwoPoints(activePositionEdges[i].pointA, activePositionEdges[i].pointB);
                prevEdge = activePositionEdges[i];
            }
        }

        if (started) {
            ClosestEdge();
            if (currentEdge != null)
                eulerAngles.z = GetAngleOfLineBetweenTwoPoints(currentEdge.pointA, currentEdge.pointB);
            prevEdge = currentEdge;
            // Steps of 30 degrees or more are dropped, such as the wrap from 170 to -175
            // (difference 345); a step from 10 to 4 adds 6.
            accumulateAngle += Mathf.Abs(_lastAngle - eulerAngles.z) < 30 ? _lastAngle - eulerAngles.z : 0;

            TwistFactor(trackingPosition);
            CheckForTwistComplete();
        }

        // A zero position with edges present is treated as no reading. Position and _lastAngle are
        // kept, and started stays unset, as it does until prevEdge is seeded.
        if (trackingPosition == Vector2.zero && activePositionEdges.Count > 0) {
            return;
        }

        trackingObject.transform.localPosition = trackingPosition;
        _lastAngle = eulerAngles.z;
        if(!started && prevEdge != null) {
            started = true;
        }
    }

    private void TwistFactor(Vector2 trackingPosition) {
        if(OnTwistUpdate != null) {
            OnTwistUpdate(accumulateAngle, trackingPosition);
        }
    }

    private void CheckForTwistComplete() {
        if (Mathf.Abs(accumulateAngle) > 360 / twistSegment) {
            TwistComplete();
            // ResetTwist clears twistCompleted, so the flag is set only afterwards, which makes
            // later updates return early.
            ResetTwist();
            twistCompleted = true;
        }
    }

    public void ResetTwist() {
        accumulateAngle = 0f;
        twistCompleted = false;
    }

    /// <summary>
    /// Picks the active edge whose angle is nearest prevEdge's, using DeltaAngle so that 179 and
    /// -179 count as 2 degrees apart; the result is kept in currentEdge.
    /// </summary>
    private ABTEdge ClosestEdge() {
        float diff = Mathf.Infinity;
        for (int i = 0; i < activePositionEdges.Count; i++) {
            float tempDiff = Mathf.Abs(Mathf.DeltaAngle(GetAngleOfLineBetweenTwoPoints(activePositionEdges[i].pointA,
                activePositionEdges[i].pointB), GetAngleOfLineBetweenTwoPoints(prevEdge.pointA,
                prevEdge.pointB)));
            if (tempDiff < diff) {
                diff = tempDiff;
                currentEdge = activePositionEdges[i];
            }
        }
        return currentEdge;
    }

    /// <summary>
    /// Angle of the line from p1 to p2 in degrees, from -180 to 180; (0,0) to (0,1) gives 90.
    /// </summary>
    protected override float GetAngleOfLineBetweenTwoPoints(ABTPoint p1, ABTPoint p2) {
        float dx = p2.pointPosition.x - p1.pointPosition.x;
        float dy = p2.pointPosition.y - p1.pointPosition.y;
        return Mathf.Atan2(dy, dx) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// Drops accumulated progress but leaves twistCompleted as it is.
    /// </summary>
    protected override void LostTracking() {
        base.LostTracking();
        accumulateAngle = 0f;
    }

    public void TwistComplete() {
        Debug.Log("Twist Complete");

        if(OnTwistComplete != null) {
            OnTwistComplete();
        }
    }
}
