/*
 * Base for menu handlers; OutroMenu does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class MenuHandlerBaseClass : MonoBehaviour 
{
	public virtual void OutroMenu(EventDelegate callback)
	{
		
	}
}
