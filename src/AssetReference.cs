/*
 * On Awake, replaces the texture of a UITexture and of a UISprite's material with the asset at
 * TexturePath from the current episode's bundle, doing nothing when no bundle is loaded.
 */
using UnityEngine;

public class AssetReference : MonoBehaviour 
{
    public string TexturePath;

    protected void Awake()
	{
        var assetBundle = AssetBundleManager.CurrentEpisode;
        if (assetBundle != null)
        {
            Resolve(assetBundle);
        }
	}

    private void Resolve(AssetBundle assetBundle)
    {
        var uiTexture = GetComponent<UITexture>();
        if (uiTexture != null)
        {
            uiTexture.mainTexture = (Texture)assetBundle.Load(TexturePath, typeof(Texture));
        }

        var uiSprite = GetComponent<UISprite>();
        if (uiSprite != null && uiSprite.material != null)
        {
            uiSprite.material.mainTexture = (Texture)assetBundle.Load(TexturePath, typeof(Texture));
        }
    }
}
