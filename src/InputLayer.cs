/*
 * Holds a layer's serialized modal, active and enabled flags with setters, and hit-tests a touch
 * position against the layer's elements.
 */
using UnityEngine;

public class InputLayer : MonoBehaviour
{
	[SerializeField]
	private bool modal;
	
	[SerializeField]
	private bool isActive;
	
	[SerializeField]
	private bool layerEnabled = true;
	
	[SerializeField]
	private InputLayerElement[] elements;

	public bool IsModal
	{
		get
		{
			return modal;
		}
	}

	public bool IsActive
	{
		get
		{
			return isActive;
		}
	}

	public void Activate()
	{
		isActive = true;
	}

	public void Deactivate()
	{
		isActive = false;
	}

	public void MarkAsModal()
	{
		modal = true;
	}	

	public void UnmarkAsModal()
	{
		modal = false;
	}
	
	public bool IsLayerEnabled
	{
		get
		{
			return layerEnabled;
		}
	}
	
	public void EnableLayer()
	{
		layerEnabled = true;
	}
	
	public void DisableLayer()
	{
		layerEnabled = false;
	}
	
	public bool RespondsToTouchPosition(Vector3 touchPos, InputLayer requesterLayer = null)
	{
		// A layer never reports a hit to itself, so a requester can exclude its own layer.
		if (this == requesterLayer)
		{
			return false;
		}
		
		// Returns true at the first element that responds and false for an empty array; the
		// layer's flags are not consulted here.
		foreach (InputLayerElement element in elements)
		{
			if (element.RespondsToTouchPosition(touchPos))
			{
				return true;
			}
		}
		
		return false;
	}
}
