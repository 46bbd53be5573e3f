// Stand-in for NGUI's Localization and UILocalize (language files of KEY = value lines, OnLocalize to listeners); not NGUI's code.
using System;
using System.Collections.Generic;
using UnityEngine;

// One per program (created when first asked for, kept across level loads). A language is the text
// asset that Resources loads by the language's name ("English" → Resources/English.txt), with one
// "KEY = value" line per text ("\n" in a value is a line break; empty lines and "//" lines are skipped).
public class Localization : MonoBehaviour
{
    private static Localization mInstance;

    private string mLanguage;
    private Dictionary<string, string> mDictionary = new Dictionary<string, string>();

    // Raised after the language changed (after OnLocalize was sent).
    public event Action onGlobalLocalize;

    public static Localization instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<Localization>();
                if (mInstance == null)
                {
                    GameObject go = new GameObject("_Localization");
                    mInstance = go.AddComponent<Localization>();
                    DontDestroyOnLoad(go);
                }
            }
            return mInstance;
        }
    }

    private void Awake()
    {
        if (mInstance == null)
        {
            mInstance = this;
        }
        if (mInstance == this)
        {
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // A second one (e.g. in a scene loaded later) leaves the first in charge.
            Destroy(this);
        }
    }

    private void OnDestroy()
    {
        if ((object)mInstance == this)
        {
            mInstance = null;
        }
    }

    // Setting a language loads its file, sends OnLocalize (with this as the value) to every active
    // object, then raises onGlobalLocalize. Setting the language already loaded does nothing.
    public string currentLanguage
    {
        get { return mLanguage; }
        set
        {
            if (string.IsNullOrEmpty(value) || value == mLanguage)
            {
                return;
            }
            TextAsset asset = Resources.Load<TextAsset>(value);
            mDictionary = new Dictionary<string, string>();
            if (asset != null)
            {
                Parse(asset.text, mDictionary);
            }
            else
            {
                Debug.LogWarning("Localization: no language file for " + value);
            }
            mLanguage = value;
            Announce();
        }
    }

    private void Announce()
    {
        foreach (Transform t in FindObjectsOfType<Transform>())
        {
            if (t != null && t.parent == null && t.gameObject.activeInHierarchy)
            {
                t.gameObject.BroadcastMessage("OnLocalize", this, SendMessageOptions.DontRequireReceiver);
            }
        }
        if (onGlobalLocalize != null)
        {
            onGlobalLocalize();
        }
    }

    private static void Parse(string text, Dictionary<string, string> dict)
    {
        if (string.IsNullOrEmpty(text))
        {
            return;
        }
        foreach (string raw in text.Split('\n'))
        {
            string line = raw.Trim().TrimStart('\uFEFF');
            if (line.Length == 0 || line.StartsWith("//"))
            {
                continue;
            }
            int eq = line.IndexOf('=');
            if (eq <= 0)
            {
                continue;
            }
            string key = line.Substring(0, eq).Trim();
            string value = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
            dict[key] = value;
        }
    }

    // The text of the key in the current language, or the key itself where there is none.
    public string Get(string key)
    {
        string value;
        if (key != null && mDictionary.TryGetValue(key, out value))
        {
            return value;
        }
        return key;
    }

    public static string Localize(string key)
    {
        return instance.Get(key);
    }
}

// Puts the text of its key into the label on its object (or, on a sprite, takes it as the sprite's
// name): at start, when enabled again and whenever the language changes.
public class UILocalize : MonoBehaviour
{
    public string key;

    private bool mStarted;

    private void Start()
    {
        mStarted = true;
        Localize();
    }

    private void OnEnable()
    {
        if (mStarted)
        {
            Localize();
        }
    }

    private void OnLocalize(Localization loc)
    {
        if (mStarted)
        {
            Localize();
        }
    }

    public void Localize()
    {
        UILabel label = null;
        UISprite sprite = null;
        foreach (UIWidget w in GetComponents<UIWidget>())
        {
            if (label == null && w is UILabel)
            {
                label = (UILabel)w;
            }
            else if (sprite == null && w is UISprite)
            {
                sprite = (UISprite)w;
            }
        }
        if (label == null && sprite == null)
        {
            label = GetComponent<UILabel>();
        }

        if (string.IsNullOrEmpty(key) && label != null)
        {
            key = label.text;
        }
        string value = string.IsNullOrEmpty(key) ? "" : Localization.instance.Get(key);

        if (label != null)
        {
            label.text = value;
        }
        else if (sprite != null)
        {
            sprite.spriteName = value;
            sprite.MakePixelPerfect();
        }
    }
}
