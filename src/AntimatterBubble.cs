/*
 * A bubble that fades in over 0.8 s on Intro and fades out over 0.6 s on Outro. Subclasses can
 * override Awake, Init and Outro, and Init reruns from OnLocalize.
 */
using UnityEngine;

public class AntimatterBubble : MonoBehaviour
{
	protected const int minWidth = 50;
	protected const int minHeight = 50;
	protected const int frameTextPadding = 50;

	public UILabel bubbleText;
	public UIWidget	bubbleFrame;

	protected virtual void Awake ()
	{
	}

	void OnLocalize (Localization loc)
	{
		Init ();
	}

	public virtual void Init ()
	{
	}


	public void Intro ()
	{
		gameObject.SetActive (true);
		ElletecHelper.Tween<TweenAlpha> (gameObject, 0f, 1f, 0.8f);
	}
	
	public virtual void Outro ()
	{
		if (gameObject != null)
		{
			ElletecHelper.Tween<TweenAlpha> (gameObject, 1f, 0f, 0.6f, null, new EventDelegate (OnOutroComplete));
		}
	}
	
	/// <summary>
	/// The object stays active through the fade and is only deactivated here, once the tween
	/// finishes.
	/// </summary>
	public virtual void OnOutroComplete ()
	{
		gameObject.SetActive (false);
	}
	

}
