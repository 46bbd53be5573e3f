/*
 * Draws an overheat gauge as a row of sprites. Start records the static instance and turns every
 * sprite on. UpdateFill turns on a share of sprites at the end of the array that matches the fill
 * fraction and turns the rest off. The static Reset turns all sprites back on when an instance
 * exists.
 */
using UnityEngine;

public class Overheat : MonoBehaviour
{

    public static Overheat instance;

    public UISprite[] overheatSprites;

    // Use this for initialization
    private void Start()
    {
        instance = this;
        this.ResetInstance();
    }
	
	
	private void OnDestroy()
    {
        instance = null;
        for (int i = 0; i < this.overheatSprites.Length; ++i)
        {
            this.overheatSprites[i] = null;
        }
        this.overheatSprites = null;
    }

    /// <summary>
    /// Does nothing when no Overheat has started or the last one was destroyed.
    /// </summary>
    public static void Reset()
    {
        if (instance != null)
        {
            instance.ResetInstance();
        }
    }

    public void UpdateFill(float fillAmount, float step)
    {
        // The cast truncates. With 10 sprites and fillAmount 0.35, colorSprites is 3 and
        // stillSprites is 7, so sprites 0 to 6 are turned off and 7 to 9 on. A fillAmount of 0
        // turns all sprites off; 1 or more turns them all on.
        int colorSprites = (int) (this.overheatSprites.Length * fillAmount);
        int stillSprites = this.overheatSprites.Length - colorSprites;

        if (stillSprites + colorSprites != this.overheatSprites.Length)
        {
            Debug.LogError("WTF!!");
        }

        int j = 0;
        for (; j < stillSprites; ++j)
        {
            this.overheatSprites[j].enabled = false;
        }
        for (; j < this.overheatSprites.Length; ++j)
        {
            this.overheatSprites[j].enabled = true;
        }
    }

    private void ResetInstance()
    {
        for (int i = 0; i < this.overheatSprites.Length; ++i)
        {
            this.overheatSprites[i].enabled = true;
        }
    }
}
