/*
 * Holds references to the header centre's four column sprites for other scripts.
 */
using UnityEngine;

public class HeaderCenterBaseClass : MonoBehaviour 
{
	public UISprite columnOne,columnTwo,columnThree,columnTop;
}
