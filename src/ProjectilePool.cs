using UnityEngine;

/// <summary>
/// Type-specific pool. The pooling behaviour comes from the base class.
/// </summary>
public class ProjectilePool : AbstractObjectInstanceManager 
{
	// Notes: see the base class...
}
