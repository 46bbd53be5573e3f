// Stand-in for NGUI's UIInput (a text field: value shown in its label, submitted to listeners); not NGUI's code.
using System;
using System.Collections.Generic;
using UnityEngine;

// There is no keyboard here: the host (or a test) sets value and calls Submit(), as a user who typed
// the text and pressed Return would.
public class UIInput : MonoBehaviour
{
    // The input whose onSubmit delegates are running.
    public static UIInput current;

    public UILabel label;
    public int characterLimit;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    [SerializeField] private string mValue = "";

    // Raised on each submit, after the onSubmit delegates.
    public event Action onGlobalSubmit;

    // The text typed; cut to characterLimit (when above 0). The label shows it.
    public string value
    {
        get { return mValue; }
        set
        {
            string v = value ?? "";
            if (characterLimit > 0 && v.Length > characterLimit)
            {
                v = v.Substring(0, characterLimit);
            }
            mValue = v;
            if (label != null)
            {
                label.text = mValue;
            }
        }
    }

    public void Submit()
    {
        UIInput previous = current;
        current = this;
        EventDelegate.Execute(onSubmit);
        current = previous;
        if (onGlobalSubmit != null)
        {
            onGlobalSubmit();
        }
    }
}
