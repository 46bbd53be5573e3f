/*
 * Serializable pairing of a gadget builder type with an image GameObject.
 */
using UnityEngine;

[System.Serializable]
public class CustomTools 
{
	public ABTGadgetBuilderType type;
	public GameObject toolImage;
}
