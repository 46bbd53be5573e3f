// Stand-in for the Prime31 device plug-in's EtceteraAndroid (the store's review dialog); logs what it is asked; not the plug-in's code.
using UnityEngine;

public static class EtceteraAndroid
{
    public static void askForReviewNow(string title, string message, bool isAmazonAppStore)
    {
        Debug.Log("Review dialog: " + title + ": " + message);
    }
}
