/*
 * Moves the object to the pixel offset for the sibling UISpriteAnimation's current frame, leaving
 * it in place for frames beyond the array.
 */
using UnityEngine;

[RequireComponent (typeof(UISpriteAnimation))]
public class AnimationOffset : MonoBehaviour
{
  public Vector2[]      pixelOffsets;

  public int            index;

  private UISpriteAnimation mAnimation;

  void Update ()
  {
    if (mAnimation == null)
    {
      // Found on the first Update, which then returns without positioning.
      mAnimation = GetComponent<UISpriteAnimation>();
      return;
    }

    index = mAnimation.currentIndex;

    //Contained in array?
    if (mAnimation.currentIndex >= 0 && mAnimation.currentIndex < pixelOffsets.Length)
    {
      //Set offset
      transform.localPosition = pixelOffsets[mAnimation.currentIndex];
    }
  }
}
