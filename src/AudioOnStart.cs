/*
 * Creates a sound from the inspector-set ID, layer and path once, on Start.
 */
using UnityEngine;


public class AudioOnStart : MonoBehaviour
{
    public string soundPath;
    public string layer;
    public string ID;
	
    void Start ()
    {
        ElletecAudioController.CreateSound(ID, layer, soundPath);
    }

}
