/*
 * Represents a hidden intel image on a comic page. Enabling it registers it with AgentIntelManager
 * and blanks the image, Start binds a masked shader and the page's intel texture, and Reveal fades
 * the image in. Disabling clears the manager's active intel.
 */
using UnityEngine;

public class IntelItem : MonoBehaviour
{
	#region Declaration Region
	private const string IMAGE_PATH = "General/Images/Intel";
	public IntelType itemIntelType;
	public UITexture intelImage;
	public GameObject foundAreaBounds;
	public GameObject[] foundAreas;
	public bool intelLoaded = false;
	public GameObject addon;
	public ABTGadgetBuilderType customBuilderType;

	Vector2 startScale = new Vector2(0.8f, 0.8f);

	#endregion Declaration Region

	#region Custom Methods

	void OnEnable(){
		Init();
	}

	void OnDisable(){
		AgentIntelManager.ClearActiveIntel();
	}

	void Start(){

		if (!intelLoaded) {
			SetupShader();
			// The image name comes from the episode and the one-based page, so episode 2 at page
			// index 0 loads e2p1.
			LoadIntelImage("e" + PersistentData.currentComicEpisodeID.ToString() + "p" + (PersistentData.currentComicEpisodePage + 1).ToString());

			// As a debug option, outlines the found areas, using the array when it has entries and
			// the single bounds object otherwise.
			if (DebugMenu.ShowIntelBounds) {
				gameObject.AddComponent<ShowIntelBounds> ();

				if (foundAreas.Length > 0) {
					gameObject.GetComponent<ShowIntelBounds> ().CreateBoundries (foundAreas);
				} else {
					gameObject.GetComponent<ShowIntelBounds> ().CreateBoundries (foundAreaBounds);
				}
			}
		}
	}

	public void Init(){
		if (intelImage != null) {
			intelImage.alpha = 0;
		}
		if (itemIntelType == IntelType.ZOOM) {
			intelImage.transform.localScale = startScale;
		}
		AgentIntelManager.RegisterActiveIntel(this);
	}

	void SetupShader(){
		// The fade texture is bound to the shader's _AlphaTex slot, and LoadIntelImage puts the
		// page image into _MainTex.
		intelImage.material.shader = Shader.Find("Unlit/Transparent Colored Masked");

		Texture decodeTexture = Resources.Load("General/Images/Intel/IntelFade") as Texture;
		intelImage.material.SetTexture("_AlphaTex", decodeTexture);
	}

	void LoadIntelImage(string intelImageID){
		string path = string.Format("{0}/{1}.jpg", IMAGE_PATH, intelImageID);

		TextAsset fileData = (TextAsset)Resources.Load(path); 

		Texture2D texture = new Texture2D(4, 4, TextureFormat.ARGB32, false);
		texture.LoadImage(fileData.bytes);
		intelImage.material.SetTexture("_MainTex", texture);

	}

	public void DeInit(){
		
	}

	public void Reveal(){
		intelImage.gameObject.SetActive(true);
		ElletecHelper.Tween<TweenAlpha>(intelImage.gameObject, 
		                            0,
		                            1,
		                            0.5f);
	}

	#endregion Custom Methods
}
