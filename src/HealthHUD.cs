/*
 * Shows health as bar sprites. DecreaseHealth hides the bar for the new health value, and
 * Initialize or Reset re-enables every bar and the object. The static instance field is cleared on
 * destroy.
 */
using UnityEngine;

public class HealthHUD : MonoBehaviour 
{
    public static HealthHUD instance = null;
    public UISprite[] bars;

    void OnDestroy()
    {
        for (int i = 0; i < bars.Length; ++i)
        {
            bars[i] = null;
        }
        bars = null;
        instance = null;
    }

    public void Initialize()
    {
        gameObject.SetActive(true);
        for (int i = 0; i < bars.Length; ++i)
        {
            bars[i].enabled = true;
        }
    }

    public void DecreaseHealth(int health)
    {
        // Health 3 hides nothing. Values 2, 1 and 0 hide bars[2], bars[1] and bars[0], so bars
        // needs at least three entries. Other values change nothing.
        if (health == 3)
        {
            
        }
        else if (health == 2)
        {
            bars[2].enabled = false;
        }
        else if (health == 1)
        {
            bars[1].enabled = false;
        }
        else if(health == 0)
        {
            bars[0].enabled = false;
        }
    }

    public void Reset()
    {
        for (int i = 0; i < bars.Length; ++i)
        {
            bars[i].enabled = true;
        }
        gameObject.SetActive(true);
    }
}
