/*
 * Serializable record describing one event in a panel animation: a sound, narration or modifier
 * with its keyframe range, timing and loop settings; it holds data only.
 */
using System;
using UnityEngine;
using System.IO;


[Serializable]
public class PanelAnimationEvent
{
	public ModifierDurationType duration = ModifierDurationType.UNTIL_PANEL_END;
	public int keyframeIndex;
	public bool loop;

	public string audioID;
	public int audioFileIndex;
	public FileInfo audioFile;
	public AnimationEventType eventType = AnimationEventType.SOUND_EFFECT;
	public float startTime;
	public float endTime;
	/// <summary>
	/// Stores the SFX layer's enum name as a string.
	/// </summary>
	public string audioLayer = Enums.SoundLayers.SFX.ToString();
	public NarationBubble narrationObject;
	public string localizationKey;

	public string eventName;
	public AnimationEvent animationEvent;
	public int keyframeEndIndex;
	public AnimationModifierBase modifier;
	public SubAnimationClip subAnimation;
	public bool waitForCompletion;
	
}
