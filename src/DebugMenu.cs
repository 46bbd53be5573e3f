/*
 * In debug builds, watches for a hidden four-tap pattern at the screen edges and then draws a row
 * of debug buttons with IMGUI. A coroutine polls touches each frame and advances the pattern
 * through UpdateSequence, TapLeft and TapRight, and completing the pattern toggles showDebug.
 * OnGUI then draws the button set chosen by the static currentDebugState, laying the buttons out
 * left to right through the shared accumRow offset. Most buttons change saved data or modes, hide
 * the menu and reload a level.
 */
using UnityEngine;
using System.Collections;

public class DebugMenu : MonoBehaviour 
{
    public enum DebugState
    {
        COMIC,
        UNLOCK_GAME,
        MAIN_MENU
    }
    private const int debugCount = 4;
    private const float resetTime = 1;

    private const string XML_SAVE_NAME = "PagesUnlocked.xml";

    /// <summary>
    /// In the editor, saves go to a relative PersistentData folder; on devices they go to the
    /// platform persistent data path.
    /// </summary>
    private static string XML_SAVE_PATH
    {
        get
        {
            return Application.isEditor ? "PersistentData" : Application.persistentDataPath;
        }
    }

    private enum Sequence
    {
        RIGHT,
        LEFT
    }

    public static bool ShowIntelBounds = false;

    bool debugging = false;

    int tapCount = 0;
    bool sequenceStarted = false;
    float sequenceTimer = 0;

    /// <summary>
    /// Pattern to enter: left, left, right, left, where left means a tap under 100 pixels from the
    /// left edge and right means within 100 pixels of the right edge.
    /// </summary>
    Sequence[] tapSequence = new Sequence[debugCount] { Sequence.LEFT, Sequence.LEFT, Sequence.RIGHT, Sequence.LEFT };

    bool showDebug = false;

    public static DebugState currentDebugState = DebugState.COMIC;

    bool fingerModeEnabled = false;

    float buttonWidth = 150;
    float buttonHeight = 50;
    float buttonSpacing = 10;
    /// <summary>
    /// X position of the current button; each button after the first moves it right by one width
    /// plus spacing, and it goes back to 10 after every draw.
    /// </summary>
    float accumRow = 10;
    
    bool setStyle = false;
    GUIStyle fontStyle = new GUIStyle();
    int fontSize = 15;

    public static bool debugLog = false;

    void Start()
    {
        if (PersistentData.debugBuild)
        {
            Init();
        }
    }

    void Init()
    {
        if (PersistentData.abtMode == PersistentData.ABTMode.FINGER)
        {
            fingerModeEnabled = true;
        }

        AdjustButtonSize();

        StartCoroutine("GetInput");
    }

    void OnGUI()
    {
        if (showDebug)
        {
            // Built once, on the first frame the menu is shown, from the current button skin.
            if (!setStyle)
            {
                setStyle = true;
                fontStyle = new GUIStyle(GUI.skin.button);
                fontStyle.fontSize = fontSize;
                fontStyle.alignment = TextAnchor.MiddleCenter;
                fontStyle.fontStyle = FontStyle.Bold;
                fontStyle.normal.textColor = Color.white;
                fontStyle.wordWrap = true;
            }

            UpdateDebugState(currentDebugState);        
        }
    }

    void UpdateDebugState(DebugState state)
    {
        // Each case draws one row. The finger mode button sits at x 10 because it does not call
        // AddButtonSpace, and every later button calls it first. Other states draw nothing.
        switch (state)
        {
            case DebugState.MAIN_MENU:
                ToggleFingerMode();
                UnlockGames();
                ClearCache();
                ToggleDebugLog();
                
                Close();
                break;
            case DebugState.COMIC:
                ToggleFingerMode();
                ResetData();
                UnlockPages();
                UnlockIntel();
                ToggleDebugLog();
                IntelBounds();

                Close();
                break;
        }

        // Reset so the next OnGUI pass, which can run several times per frame, lays the row out
        // from the left edge again.
        accumRow = 10;
    }

    void AdjustButtonSize()
    {
        // Scales sizes to a 1024-pixel-wide reference; at 2048 wide, scale 2 makes buttons 300 by
        // 100 with 20 spacing and font size 30.
        float scale = Screen.width / 1024.0f;

        buttonWidth *= scale;
        buttonHeight *= scale;
        buttonSpacing *= scale;
        fontSize *= Mathf.RoundToInt(scale);
    }

    void ToggleFingerMode()
    {
        string buttonLabel = fingerModeEnabled ? "Switch to ABT Mode" : "Switch to Finger Mode";

        if (GUI.Button(new Rect(accumRow, 10, buttonWidth, buttonHeight), buttonLabel, fontStyle))
        {
            fingerModeEnabled = !fingerModeEnabled;
            // Saves the new mode and mirrors it into the in-memory abtMode, then reloads the
            // current level.
            PersistentData.SetABTMode(fingerModeEnabled);
            if (fingerModeEnabled)
            {
                PersistentData.abtMode = PersistentData.ABTMode.FINGER;
            }
            else
            {
                PersistentData.abtMode = PersistentData.ABTMode.NORMAL;
            }

            Application.LoadLevel(Application.loadedLevel);
            ResetTapSequence();
            showDebug = false;
        }
    }

    void ResetData()
    {
        AddButtonSpace();

        if (GUI.Button(new Rect(accumRow, 10, buttonWidth, buttonHeight), "Delete Data", fontStyle))
        {
            GameDataManager.Instance.ResetData();
        }
    }

    void UnlockPages()
    {
        AddButtonSpace();

        if (GUI.Button(new Rect(accumRow, 10, buttonWidth, buttonHeight), "Unlock Pages", fontStyle))
        {
            if (PageSelectGUIManager.instance != null)
            {
                PageSelectGUIManager.UnlockAllPages();
            }

            Application.LoadLevel(Application.loadedLevel);

            ResetTapSequence();
            showDebug = false;
        }
    }

    void UnlockGames()
    {
        AddButtonSpace();

        if (GUI.Button(new Rect(accumRow, 10, buttonWidth, buttonHeight), "Unlock Games", fontStyle))
        {            
            // Writes five fixed value pairs through SetMiniGameInfo, then reloads the current
            // level.
            GameDataManager.Instance.SetMiniGameInfo(2, 1);

            GameDataManager.Instance.SetMiniGameInfo(3, 2);
            
            GameDataManager.Instance.SetMiniGameInfo(1, 3);

            GameDataManager.Instance.SetMiniGameInfo(3, 4);
            
            GameDataManager.Instance.SetMiniGameInfo(1, 5);

            Application.LoadLevel(Application.loadedLevel);

            ResetTapSequence();
            showDebug = false;
        }
    }
    void UnlockIntel()
    {
        AddButtonSpace();

        if (GUI.Button(new Rect(accumRow, 10, buttonWidth, buttonHeight), "Unlock Intel", fontStyle))
        {
            if (PageSelectGUIManager.instance != null)
            {
                AgentIntelManager.UnlockEpisodeIntel();
            }

            Application.LoadLevel(Application.loadedLevel);

            ResetTapSequence();
            showDebug = false;
        }
    }

    void IntelBounds()
    {
        AddButtonSpace();

        string buttonLabel = ShowIntelBounds ? "Hide Intel Bounds" : "Show Intel Bounds";

        if (GUI.Button(new Rect(accumRow, 10, buttonWidth, buttonHeight), buttonLabel, fontStyle))
        {
            ShowIntelBounds = ShowIntelBounds ? false : true;
        }
    }

    void ClearCache()
    {
        AddButtonSpace();

        if (GUI.Button(new Rect(accumRow, 10, buttonWidth, buttonHeight), "Clear Cache", fontStyle))
        {
            // Clears game data, deletes the saved XML file and clears agent intel, then loads the
            // Main Menu scene.
            GameDataManager.ClearGameData();
            ElletecXMLSerializer.DestroySerializedXML(XML_SAVE_PATH, XML_SAVE_NAME);
            AgentIntelManager.ClearIntel();
            Application.LoadLevel("Main Menu");

            ResetTapSequence();
            showDebug = false;
        }
    }

    void ToggleDebugLog()
    {
        string label = debugLog ? "Hide Debug Log" : "Show Debug Log";
        
        AddButtonSpace();

        if (GUI.Button(new Rect(accumRow, 10, buttonWidth, buttonHeight), label, fontStyle))
        {
            debugLog = !debugLog;

            ResetTapSequence();
            showDebug = false;

            // When turned on, sets the on-screen log font and logs Unity DPI and the Android
            // display density values; when turned off, clears that log.
            if (debugLog)
            {
                GUIStyle debugStyle = new GUIStyle(GUI.skin.textField);
                debugStyle.fontSize = 25;
                debugStyle.fontStyle = FontStyle.Bold;
                debugStyle.normal.textColor = Color.white;
                debugStyle.wordWrap = false; 
                NGUIDebug.SetFontStyle(debugStyle);

                NGUIDebug.Log(@" Unity DPI: " + Screen.dpi );
                NGUIDebug.Log(@" DisplayMetricsDensityDPI: " + DisplayMetricsAndroid.DensityDPI);
                NGUIDebug.Log(@" DisplayMetricsDensity: " + DisplayMetricsAndroid.Density);
            }
            else
            {
                NGUIDebug.ClearLog();
            }
        }
    }

    void Close()
    {
        AddButtonSpace();

        // Drawn at a quarter of the normal width; it only hides the menu and resets the pattern.
        if (GUI.Button(new Rect(accumRow, 10, buttonWidth/4, buttonHeight), "X", fontStyle))
        {
            ResetTapSequence();
            showDebug = false;
        }
    }

    void AddButtonSpace()
    {
        // With the default sizes, the second button lands at 10 + 150 + 10 = 170.
        accumRow += buttonWidth + buttonSpacing;
    }


    /// <summary>
    /// Polls once per frame, at end of frame, for as long as debugging stays true; frames with zero
    /// touches or with several touches are ignored.
    /// </summary>
    IEnumerator GetInput()
    {
        debugging = true;
        
        do
        {
            if (Input.touches.Length == 1)
            {
                Touch finger = Input.touches[0];

                // The one-second window starts at the first touch that begins a pattern, not at
                // each tap.
                if (finger.phase == TouchPhase.Began && !sequenceStarted)
                {
                    sequenceStarted = true;
                    sequenceTimer = Time.time;
                }
                if (finger.phase == TouchPhase.Ended)
                {
                    UpdateSequence(finger);
                }
            }

            // All four taps must end within resetTime of that first touch, or the count starts
            // over.
            if (sequenceStarted && Time.time - sequenceTimer >= resetTime)
            {
                ResetTapSequence();
            }

            yield return new WaitForEndOfFrame();
        }
        while(debugging);
    }

    void UpdateSequence(Touch finger)
    {
        // tapCount indexes the next expected tap; a tap on the wrong side resets it to 0.
        if (tapSequence[tapCount] == Sequence.LEFT)
        {
            TapLeft(finger);
        }
        else if (tapSequence[tapCount] == Sequence.RIGHT)
        {
            TapRight(finger);
        }
        else
        {
            ResetTapSequence();
        }

        // After the fourth correct tap the menu toggles, so the same pattern both opens and closes
        // it.
        if (tapCount == debugCount)
        {
            showDebug = !showDebug;
            ResetTapSequence();
        }
    }

    void TapLeft(Touch finger)
    {
        if (finger.position.x < 100)
        {
            tapCount++;
        }
        else
        {
            ResetTapSequence();
        }
    }

    void TapRight(Touch finger)
    {
        if (finger.position.x > Screen.width - 100)
        {
            tapCount++;
        }
        else
        {
            ResetTapSequence();
        }
    }

    void ResetTapSequence()
    {
        tapCount = 0;
        sequenceTimer = 0;
        sequenceStarted = false;
    }
}
