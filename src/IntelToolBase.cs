/*
 * Searches for the active intel item with the tool: each frame it casts a ray from the main camera
 * through the tool's screen position against the item's found-area colliders. A hit plays a sound,
 * moves the intel image onto the tool and notifies AgentIntelManager. It then waits five seconds,
 * runs the StartIntelFound hook, collects the intel and unloads the ABT manager. On start, the
 * item's optional addon is moved onto the tool; on destroy, it goes back to its original parent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IntelToolBase : MonoBehaviour {
    private const string foundSFXPath = "General/Audio/Tools/sfx_intel_found";

    private Collider targetIntel;
    private List<Collider> targetIntelList = new List<Collider>();
    private bool intelFound = false;
    private GameObject cacheIntelAddon = null;
    private Transform cacheAddonParent = null;

    private float foundPlayTime = 5f;

    private void Start() {
        // Fallback target, used only when the item lists no found areas.
        targetIntel = AgentIntelManager.activeIntelItem.foundAreaBounds.GetComponent<Collider>();
        GetTargetedIntelList();
        // Coroutines are started by method name, so renaming SearchingForIntel or
        // IntelFoundRoutine breaks them without a compile error.
        StartCoroutine("SearchingForIntel");
        SetIntelAddons();
    }

    private void OnDestroy() {
        ResetIntelAddon();
    }

    private void GetTargetedIntelList() {
        for (int i = 0; i < AgentIntelManager.activeIntelItem.foundAreas.Length; i++) {
            Collider temp = AgentIntelManager.activeIntelItem.foundAreas[i].GetComponent<Collider>();
            targetIntelList.Add(temp);
        }
    }

    private IEnumerator SearchingForIntel() {

        Camera mainCam = PersistentData.Instance.mainCamera;
        Vector3 screenPos;

        // The loop ends on the first check after OnIntelFound sets intelFound; break stops at the
        // first collider hit.
        while (!intelFound) {
            screenPos = mainCam.WorldToScreenPoint(transform.position);
            Ray ray = mainCam.ScreenPointToRay(screenPos);
            RaycastHit hit;

            if (targetIntelList.Count > 0) {
                for (int i = 0; i < targetIntelList.Count; i++) {
                    if (targetIntelList[i].Raycast(ray, out hit, Mathf.Infinity)) {
                        OnIntelFound();
                        break;
                    }
                }
            } else {
                if (targetIntel.Raycast(ray, out hit, Mathf.Infinity)) {
                    OnIntelFound();
                }
            }

            yield return new WaitForEndOfFrame();
        }
    }

    private void OnIntelFound() {
        intelFound = true;
        ElletecAudioController.CreateSound("foundSound", "SFX", foundSFXPath);
        StartCoroutine("IntelFoundRoutine");
    }

    private IEnumerator IntelFoundRoutine() {
        GetIntelImage();
        AgentIntelManager.IntelFound();

        yield return new WaitForSeconds(foundPlayTime);

        StartIntelFound();
        EndIntelFound();
    }

    private void SetIntelAddons() {
        if (AgentIntelManager.activeIntelItem.addon == null)
            return;

        if (cacheIntelAddon == null)
            CacheIntelAddons();

        // Setting transform.parent keeps the world scale by changing localScale, so the original
        // local scale is saved and put back.
        Vector3 localScale = cacheIntelAddon.transform.localScale;
        Camera cam = PersistentData.Instance.mainCamera;
        Vector3 screenPos = cam.WorldToScreenPoint(cacheIntelAddon.transform.position);
        // Screen to NGUI: move the origin to the centre, divide by the NGUI factor and set z to
        // -1; e.g. x 700 on a 1024-wide screen gives 188 before scaling.
        screenPos.x = (screenPos.x - (Screen.width / 2)) / PersistentData.screenToNGUIW;
        screenPos.y = (screenPos.y - (Screen.height / 2)) / PersistentData.screenToNGUIH;
        screenPos.z = -1;
        cacheIntelAddon.transform.parent = ABTManager.activeTool.transform;
        cacheIntelAddon.transform.localPosition = screenPos;
        cacheIntelAddon.transform.localScale = localScale;
    }

    /// <summary>
    /// Keeps the addon's original parent so ResetIntelAddon can restore it.
    /// </summary>
    private void CacheIntelAddons() {
        cacheIntelAddon = AgentIntelManager.activeIntelItem.addon;
        cacheAddonParent = cacheIntelAddon.transform.parent;
    }

    private void ResetIntelAddon() {
        if (cacheIntelAddon != null) {
            cacheIntelAddon.transform.parent = cacheAddonParent;
        }
    }

    private void GetIntelImage() {
        Camera cam = PersistentData.Instance.mainCamera;
        Vector3 screenPos = cam.WorldToScreenPoint(AgentIntelManager.activeIntelItem.intelImage.transform.position);
        screenPos.x = (screenPos.x - (Screen.width / 2)) / PersistentData.screenToNGUIW;
        screenPos.y = (screenPos.y - (Screen.height / 2)) / PersistentData.screenToNGUIH;
        screenPos.z = -1;
        AgentIntelManager.activeIntelItem.intelImage.transform.parent = ABTManager.activeTool.transform;
        AgentIntelManager.activeIntelItem.intelImage.transform.localPosition = screenPos;
        // Unlike the addon, the image is reset to unit scale.
        AgentIntelManager.activeIntelItem.intelImage.transform.localScale = Vector3.one;
    }

    protected virtual void StartIntelFound() {
        
    }

    /// <summary>
    /// Collects the intel, then unloads the ABT manager.
    /// </summary>
    protected void EndIntelFound() {
        AgentIntelManager.CollectIntel();
        ABTManager.Unload();
    }
}
