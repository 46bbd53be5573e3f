/*
 * Shared left, centre and right page positions; the controller can overwrite the two side
 * positions.
 */
using UnityEngine;

public class PageStartPositions
{
	public static Vector3 PREVIOUS_POSITION = new Vector3(-PersistentData.fixedScreenWidth, 0f);
	public static Vector3 MAIN_POSITION = new Vector3(0f, 0f);
	public static Vector3 NEXT_POSITION = new Vector3(PersistentData.fixedScreenWidth, 0f);
}
