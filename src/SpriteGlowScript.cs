/*
 * After waiting glowDelay, sets the sprite's alpha every frame so it bounces between glowMin and
 * glowMax. With 0.2, 0.8 and speed 1, each rise or fall takes 0.6 s.
 */
using UnityEngine;
using System.Collections;

public class SpriteGlowScript : MonoBehaviour
{

	public float 	glowMin;
	public float 	glowMax;
	public float 	glowSpeed;
	public float 	glowDelay;
	
	
	private UISprite 	sprite;
	private float 	alphaValue;
	private bool	keepGlowing = true;

	// Use this for initialization
	void Start () {
		sprite = GetComponent<UISprite>();
		StartCoroutine(Glow());
	}
	
	IEnumerator Glow()
	{
		yield return new WaitForSeconds(glowDelay);
		
		while(keepGlowing){
            sprite.alpha = Mathf.PingPong ((Time.time+glowDelay) * glowSpeed, glowMax-glowMin) + glowMin;
            yield return null;
        }
	}
}
