/*
 * Prompt that, on press, runs base click handling and then starts loading the intel ABT manager.
 */
using UnityEngine;

public class ABTIntelFinderPrompt : ABTPromptBase {

  protected override void OnPromptClicked(GameObject button, bool pressed) {
    if (pressed) {
      base.OnPromptClicked(button, pressed);
      ABTIntelFinderController.Instance.LoadABTManager();
    }
  }
}
