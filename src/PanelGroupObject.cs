/*
 * Serializable entry pairing a panel group name with its object, a selection flag and a
 * ProgressInteraction; only the name is Inspector-visible.
 */
using System;
using UnityEngine;

[Serializable]
public class PanelGroupObject {
    [HideInInspector]
    public bool groupSelected = false;
    public string panelGroupName;
    [HideInInspector]
    public UnityEngine.Object panelGroup;
    [HideInInspector]
    public ProgressInteraction interaction = ProgressInteraction.PageTurn;
}
