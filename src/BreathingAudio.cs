/*
 * Fades an AudioSource up while the player object reports Sprinting and down otherwise, checking
 * that flag every frame.
 */
using System;
using UnityEngine;

[Serializable]
public class BreathingAudio : MonoBehaviour
{
	public GameObject player;
	private float audio1Volume = 0.0F;
	private bool sprinting = false;

	public virtual void Start()
	{GetComponent<AudioSource>().volume = audio1Volume;}
	public virtual void Update()
	{
		sprinting           = player.GetComponent<Player>().Sprinting;
		if (sprinting) 		{fadeIn();}
		else               	{fadeOut();}
	}
	public void fadeIn()
	{
		if (audio1Volume < 0.5f)
		{
			// Rises 0.5 per second, so from silence it reaches the 0.5 cap in about one second.
			audio1Volume += 0.1f * Time.deltaTime * 5;
			GetComponent<AudioSource>().volume = audio1Volume;
		}
	}
	public void fadeOut()
	{
		if (audio1Volume > 0)
		{
			// Falls 0.3 per second, so fading out from 0.5 takes about 1.7 seconds.
			audio1Volume -= 0.1f * Time.deltaTime * 3;
			GetComponent<AudioSource>().volume = audio1Volume;
		}
	}
	public void Main()
	{
		GetComponent<AudioSource>().Play();
	}

}
