/*
 * Pulses a sprite's alpha every frame in a coroutine while the active episode's bundle is
 * installed, and holds the alpha at zero otherwise. The loop runs until StopGlow sets the shared
 * stopGlow flag, which one call does for every running loop.
 */
using UnityEngine;
using System.Collections;

public class EpisodeSelectGlow : MonoBehaviour
{
    #region Constants
    private const float baseValue = 0.5f;
    private const float maxValue = 0.5f;
    private const float glowSpeed = 2f;
    #endregion Constants

    #region Public Variables
    public UISprite sprite;
    #endregion Public Variables

    #region Unity Methods

    #endregion Unity Methods

    #region Private Variables
    private bool stopGlow = false;
    #endregion Private Variables

    #region Custom Methods
    public void StartGlow()
    {
        if (this.enabled)
        {
            StartCoroutine(Glow());
        }
    }

    public void StopGlow()
    {
        stopGlow = true;
    }

    IEnumerator Glow()
    {
        stopGlow = false;

        while (!stopGlow)
        {
            if (AssetBundleManager.IsEpisodeInstalled(EpisodeSelectScreenManager.instance.activeEpisodeIndexID + 1))
            {
                // Alpha moves between 0.5 and 1.0. PingPong of Time.time / 2 with length 0.5
                // reaches alpha 1.0 at Time.time 1 and falls back to 0.5 at Time.time 2.
                sprite.alpha = (Mathf.PingPong(Time.time / glowSpeed, maxValue) + baseValue);
            }
            else
            {
                sprite.alpha = 0;
            }

            yield return null;
        }
    }
    #endregion Custom Methods
}
