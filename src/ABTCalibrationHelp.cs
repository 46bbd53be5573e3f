/*
 * Runs the callback given to Init when this component is destroyed, if Init set one.
 */
using UnityEngine;

public class ABTCalibrationHelp : MonoBehaviour
{
    private System.Action _callback;

    public void Init(System.Action callback)
    {
        _callback = callback;
    }

    void OnDestroy()
    {
        if (_callback != null)
            _callback();
    }
}
