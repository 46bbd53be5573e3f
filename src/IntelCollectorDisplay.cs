/*
 * Shows one intel card as a pop-up. DisplayIntel instantiates the prefab, fills the image, labels,
 * icon and audio path, and then Init slides the frame in from above while the overlay fades up.
 * The voice clip plays once the slide ends. Closing reverses both tweens and stops the clip, then
 * restores the menu and gesture objects and destroys the display.
 */
using UnityEngine;

public class IntelCollectorDisplay : MonoBehaviour {

	#region declaration region

		public delegate void CloseClickedCallback();

		#region consts

			private const string IMAGE_PATH = "General/Images/Intel";
			private const string PREFAB_RESOURCE_URL = "General/Prefabs/Agent Tools/IntelCollectorDisplay";

			/// <summary>
			/// These are the overlay alpha and the tween durations in seconds, shared by the intro
			/// and close animations.
			/// </summary>
			private const float overlayAlpha = 0.75f;
			private const float frameAnimationSpeed = 0.8f;
			private const float backgroundAnimationSpeed = 0.6f;

		#endregion consts

		#region public vars

			public static IntelCollectorDisplay Instance;

			public UIPanel frameContainer;
			public UIPanel backgroundOverlay;
			public UIImageButton closeButton;
			public UITexture intelImage;
			public UISprite toolIcon;
			public DynamicLabels labels = new DynamicLabels();

			#endregion public vars

		#region private and protected vars

			// position vars
			private Vector2 frameStartPosition;

			private string audioClipFilePath;

		#endregion private and protected vars

	#endregion declaration region



	#region singleton region

		/// <summary>
		/// Unity runs Awake inside the instantiate call, so the uses of Instance in DisplayIntel
		/// right after instantiating already refer to the new display.
		/// </summary>
		private void Awake() {
			Instance = this;
		}

		#endregion singleton region



	#region standard methods region

		private void Start() {
			AddListeners();
		}

		private void OnDestroy() {
			RemoveListeners();
		}

	#endregion standard methods region



	#region initialisation methods region

		public static void DisplayIntel(IntelProperties properties, CloseClickedCallback callback = null, GameObject container = null){

			// An existing display only logs a warning; a new one is still created and Instance
			// moves to it.
			if (Instance != null) {
				Debug.LogWarning ("Cannot create 2 instances of the collector display");
			}

			IntelCollectorDisplay infoDisplay = ElletecHelper.InstantiatePrefabFromResources<IntelCollectorDisplay>(PREFAB_RESOURCE_URL, PageSequenceController.Instance.gameObject);

			// load image from file as indicated.
			Instance.LoadIntelImage(properties);

			// set labels, tool icon
			Instance.SetLabelKeys(properties);
			Instance.SetToolIcon(properties);

			Instance.audioClipFilePath = properties.audioFilePath;

			infoDisplay.Init();
        }

		/// <summary>
		/// The start position keeps the prefab's x and sets y to half the screen height plus the
		/// frame height: at 768 pixels high with a 500-unit frame, y = 384 + 500 = 884.
		/// </summary>
		public void Init(){

			// set position
			frameStartPosition = new Vector2(frameContainer.transform.localPosition.x, Screen.height/2 + NGUIMath.CalculateRelativeWidgetBounds(frameContainer.transform).size.y); 
			frameContainer.transform.localPosition = frameStartPosition;
			backgroundOverlay.alpha = 0;

			IntroDisplay();
		}

		#endregion initialisation methods region

	#region collector display methods region

		public void IntroDisplay(){

			ElletecHelper.Tween<TweenPosition>(frameContainer.gameObject, 
			                               frameContainer.transform.localPosition, 
			                               Vector2.zero,
			                               frameAnimationSpeed,
			                               CustomAnimationCurves.Instance.easeInCurve,
			                               new EventDelegate(OnIntroDisplayComplete));

			ElletecHelper.Tween<TweenAlpha>(backgroundOverlay.gameObject, 
				                        0,
			                            overlayAlpha,
			                            backgroundAnimationSpeed);
        }

		public void CloseIntel(){

			// Slides the frame back to the stored start position, so Init must have run before
			// this.
			ElletecHelper.Tween<TweenPosition>(frameContainer.gameObject, 
			                              frameContainer.transform.localPosition, 
			                              frameStartPosition,
			                              frameAnimationSpeed,
			                              CustomAnimationCurves.Instance.easeInCurve,
										  new EventDelegate(OnCloseComplete));
			
			ElletecHelper.Tween<TweenAlpha>(backgroundOverlay.gameObject, 
			                            overlayAlpha,
			                            0,
			                            backgroundAnimationSpeed);

			// stop any audio from playing
			ElletecAudioController.StopSound(audioClipFilePath);

		}
		#endregion collector display methods region

	#region support methods region

		// load image from file as indicated.
		internal void LoadIntelImage(IntelProperties properties){
			Debug.Log("properties.intelImageID: " + properties.intelImageID);
			// The image bytes are stored as a TextAsset and decoded with LoadImage, which resizes
			// the 4x4 placeholder texture to the image. A missing asset leaves fileData null, and
			// the next access throws.
			string path = string.Format("{0}/{1}.jpg", IMAGE_PATH, properties.intelImageID);

			TextAsset fileData = (TextAsset)Resources.Load(path); 

			Texture2D texture = new Texture2D(4, 4, TextureFormat.ARGB32, false);
			texture.LoadImage(fileData.bytes);
			intelImage.mainTexture = texture;
		}

		internal void SetLabelKeys(IntelProperties properties){
			// Setting the UILocalize keys makes each label show the localized text for its key.
			labels.intelName.GetComponent<UILocalize>().key = properties.intelNameKey;
			labels.toolDialogue.GetComponent<UILocalize>().key = properties.toolDialogueKey;
			labels.intelDescription.GetComponent<UILocalize>().key = properties.intelDescriptionKey;
		}

		internal void SetToolIcon(IntelProperties properties) {
			toolIcon.spriteName = properties.toolIconSprite;
			// Resizes the sprite widget to the new sprite's native pixel size.
			toolIcon.MakePixelPerfect();
		}

		#endregion support methods region


	#region listener callbacks region

		private void OnIntroDisplayComplete(){
			// The voice-over starts only after the frame finishes sliding in, and CloseIntel
			// passes the same path string to StopSound.
			ElletecAudioController.CreateSound(audioClipFilePath, Enums.SoundLayers.VO.ToString(), audioClipFilePath);
		}

		private void OnCloseComplete(){
			PageSelectGUIManager.instance.ShowMenu(null);
			GestureObjectsGlobalManager.ShowActiveGestureObjects();
			// Destroy leads to OnDestroy, which removes the close button listener.
			Destroy(gameObject);
		}

		private void OnCloseButtonClick(GameObject button){
			CloseIntel();
		}

		#endregion listener callbacks region

	#region listeners region

		/// <summary>
		/// The handler is added in Start and removed in OnDestroy, which ties it to this display's
		/// lifetime.
		/// </summary>
		private void AddListeners(){
			UIEventListener.Get(closeButton.gameObject).onClick += OnCloseButtonClick;
		}

		private void RemoveListeners(){
			UIEventListener.Get(closeButton.gameObject).onClick -= OnCloseButtonClick;
		}

		#endregion listeners region

}
