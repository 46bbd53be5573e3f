/*
 * Declares a ComicPanelGroup subtype that adds only an empty constructor.
 */
using UnityEngine;

public class HiddenPanelGroup : ComicPanelGroup {
	public HiddenPanelGroup(){}
}
