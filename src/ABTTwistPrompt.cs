/*
 * Prompt whose press runs base handling, then loads the twist ABT manager.
 */
using UnityEngine;

public class ABTTwistPrompt : ABTPromptBase {

  protected override void OnPromptClicked(GameObject button, bool pressed) {
    if (pressed) {
      base.OnPromptClicked(button, pressed);
      ABTTwistController.Instance.LoadABTManager();
    }
  }
}
