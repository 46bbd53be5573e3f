/*
 * Loads a per-language title texture for one episode. Start puts the episode id in place of the &
 * marks once, and each localize event swaps the language part of the path and reloads the texture.
 */
using UnityEngine;

public class EpisodeSelectTitleLocalization : MonoBehaviour {
	
	public string episodeID;
	
	private UIAtlas atlas;
	private UITexture texture;
	private string textureResourcePath = "General/Prefabs/General/GUI/Episode Select Prefabs/Episodes/TitleLabels/Episode &/lego_ua_episode_select_ep_title_&_%";
	private string language = "*";
	private const int depth = 4;
	
	private void Start() {
		texture = GetComponent<UITexture>();
		textureResourcePath = textureResourcePath.Replace("&", episodeID);
		texture.depth = depth;
		OnLocalize();
		Localization.instance.onGlobalLocalize += OnLocalize;
	}
	
	private void OnDestroy() {
		if(Localization.instance != null) {
			Localization.instance.onGlobalLocalize -= OnLocalize;
		}
	}
	
	private void OnLocalize() {
		// Turns the previous language back into the % marker so the new language can replace it;
		// the starting * is not in the path, so the first call leaves the % as it is.
		textureResourcePath = textureResourcePath.Replace(language, "%");
		language = Localization.instance.currentLanguage;
		textureResourcePath = textureResourcePath.Replace("%", language);
		texture.mainTexture = Resources.Load(textureResourcePath) as Texture;
		texture.MakePixelPerfect();
    }
}
