/*
 * Turns the object every frame to face its grandparent's position.
 */
using UnityEngine;

public class LookAtOrigin : MonoBehaviour {
    
    void Update()
    {
        transform.LookAt(transform.parent.parent);
    }

}
