/*
 * Hides its GameObject at start when the active ABT tool is a window tool.
 */
using UnityEngine;

public class VisorEffect : MonoBehaviour {
    void Start() {
        if (ABTManager.activeTool.type == ABTType.WINDOW) {
            this.gameObject.SetActive(false);
        }
    }
}
