/*
 * Draws the UIPanel's clip rectangle as a yellow outline in the scene view while the object is
 * selected.
 */
using UnityEngine;

[RequireComponent (typeof(UIPanel))]
public class ShowClipGuide : MonoBehaviour
{
    
    void OnDrawGizmosSelected ()
    {
    	Gizmos.color = Color.yellow;
    	
    	// clipRange holds the centre in x and y and the width and height in z and w, in the
    	// panel's local space. For example, (0, 0, 200, 100) gives corners at ±100 and ±50, which
    	// TransformPoint then moves into world space.
    	Vector4 clipRange = GetComponent<UIPanel>().clipRange;
    	Vector3 center = new Vector3(clipRange.x, clipRange.y, 0f);
    	Vector3 topLeft     = transform.TransformPoint( new Vector3(- clipRange.z/2f, -clipRange.w/2f, 0f) + center);
    	Vector3 anotherLeft = transform.TransformPoint( new Vector3(- clipRange.z/2f,  clipRange.w/2f, 0f) + center);
    	Vector3 bottomRight = transform.TransformPoint( new Vector3(  clipRange.z/2f,  clipRange.w/2f, 0f) + center);
    	Vector3 anotherRight= transform.TransformPoint( new Vector3(  clipRange.z/2f, -clipRange.w/2f, 0f) + center);
    	Gizmos.DrawLine( topLeft, anotherLeft );
    	Gizmos.DrawLine( anotherLeft, bottomRight );
    	Gizmos.DrawLine( bottomRight, anotherRight );
    	Gizmos.DrawLine( anotherRight, topLeft );
    }
}
