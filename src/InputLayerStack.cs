using UnityEngine;

/// <summary>
/// The input layers placed under this object, bottom first in hierarchy order. The top layer is the
/// last one that is active and enabled; InputHandler only forwards input while that layer is the
/// one it names.
/// </summary>
public class InputLayerStack : MonoBehaviour
{
	private static InputLayerStack instance;
	
	public static InputLayerStack Instance
	{
		get
		{
			return instance;
		}
	}
	
	void Awake()
	{
		instance = this;
	}
	
	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}
	
	/// <summary>
	/// Returns null when no layer is active and enabled.
	/// </summary>
	public InputLayer Top()
	{
		InputLayer[] layers = GetComponentsInChildren<InputLayer>();
		for (int i = layers.Length - 1; i >= 0; i--)
		{
			if (layers[i].IsActive && layers[i].IsLayerEnabled)
			{
				return layers[i];
			}
		}
		
		return null;
	}
}
