/*
 * Exposes one inspector-assigned UIAtlas reference for other components to read.
 */
using UnityEngine;

public class AtlasLoader : MonoBehaviour 
{
	
	public UIAtlas atlas;
}
