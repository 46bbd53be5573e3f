/*
 * Passes Pulsate, Stop and Reset to every Pulsate3D in the serialized array, in array order, so a
 * group of pulses starts and ends together.
 */
using UnityEngine;

public class Pulsate3DController : MonoBehaviour {

    [SerializeField] private Pulsate3D[] pulsations;

    // Use this for initialization
	void Start () {

	}
	
    public void Pulsate(int count)
    {
        for(int i=0; i<pulsations.Length; i++) {
            pulsations[i].Pulsate(count);
        }
    }

    public void Stop()
    {
        for(int i=0; i<pulsations.Length; i++) {
            pulsations[i].Stop();
        }
    }

    public void Reset()
    {
        for(int i=0; i<pulsations.Length; i++) {
            pulsations[i].Reset();
        }
    }
}
