/*
 * Destroys this object deathTime seconds after BeginSelfDesturct is called.
 */
using UnityEngine;

public class AutoDestroyParticles : MonoBehaviour
{

    public float deathTime;

    public void BeginSelfDesturct()
    {
        Destroy(gameObject, deathTime);
    }

}
