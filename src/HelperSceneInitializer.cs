/*
 * On Awake, loads mainScene right away if loadMainSceneOnPlay is set, and warns when no scene name
 * is given.
 */
using UnityEngine;

public class HelperSceneInitializer : MonoBehaviour
{

    public bool loadMainSceneOnPlay = false;
    public string mainScene = string.Empty;

    void Awake()
    {
        // An empty name logs a warning whatever the flag is.
        if (mainScene != string.Empty)
        {
            if (loadMainSceneOnPlay)
            {
                Application.LoadLevel(mainScene);
            }
        }
        else
        {
            Debug.LogWarning("No Main Scene Added");
        }
    }
}
