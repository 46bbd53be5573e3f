/*
 * Twist target that swaps its placeholder beacon for a loaded Twist Beacon prefab at the same
 * local position, then hides itself. When ComicPanel starts an antimatter mini twist, it announces
 * itself and its target sprite through the static RegisterTwistObject event. Beacon animation
 * starts and stops on request.
 */
using UnityEngine;
using System;

public class TwistObject : MonoBehaviour {

  public UIWidget targetSprite;
  public BeaconAnimation beacon;

  AntimatterBeacon amBeacon;

  string twistBeaconPath = "General/Prefabs/PowerBricks/Twist/Twist Beacon";

    public static event Action<TwistObject, UIWidget> RegisterTwistObject;

    void Awake() {
        amBeacon = ElletecHelper.InstantiatePrefabFromResources<AntimatterBeacon>(twistBeaconPath, this.gameObject, beacon.transform.localPosition);
        Destroy(beacon.gameObject);
    }

    void Start() {
        Init();
    }

    void Init() {
        ComicPanel.OnAntimatterMiniTwistStarted += OnHiddenGroupComplete;
        // The static handler stays attached while the object is inactive and is removed only in
        // OnDestroy.
        gameObject.SetActive(false);
    }

    void OnDestroy() {
        ComicPanel.OnAntimatterMiniTwistStarted -= OnHiddenGroupComplete;
    }

    void OnHiddenGroupComplete() {
        if(RegisterTwistObject != null) {
            RegisterTwistObject(this, targetSprite);
        }
    }

    public void ShowBeacon() {
        if(amBeacon != null) {
            amBeacon.StartAnimation();
        }
    }

    public void HideBeacon() {
        if(amBeacon != null) {
            amBeacon.StopAnimation();
        }
    }
}
