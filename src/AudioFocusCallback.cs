/*
 * Sets the global audio volume from a string message, ignoring text that does not parse as a
 * float.
 */
using UnityEngine;

public class AudioFocusCallback : MonoBehaviour
{
    public void SetGlobalVolume(string message)
    {
        Debug.Log("AudioFocusCallback.SetGlobalVolume: " + message);
        float volume;
        if (float.TryParse(message, out volume))
        {
            AudioListener.volume = volume;
        }
    }
}
