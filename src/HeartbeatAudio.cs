/*
 * Fades an AudioSource in while the player's hit points are positive but below a third of the
 * maximum, and fades it out otherwise.
 */
using System;
using UnityEngine;

[Serializable]
public class HeartbeatAudio : MonoBehaviour
{
	public GameObject player;
	private float audio1Volume = 0.0F;

	public virtual void Start()
	{GetComponent<AudioSource>().volume = audio1Volume;}
	public virtual void Update()
	{
		// Hit points at or below zero take the fade-out branch even though they are low.
		if (player.GetComponent<Player>().hitPoints < player.GetComponent<Player>().maximumHitPoints / 3 && player.GetComponent<Player>().hitPoints > 0) {fadeIn();}
		else																									{fadeOut();}
	}
	public void fadeIn()
	{
		if (audio1Volume < 1.0f)
		{
			// Rises 0.1 per second, so going from silence to full volume takes about ten seconds.
			audio1Volume += 0.1f * Time.deltaTime;
			GetComponent<AudioSource>().volume = audio1Volume;
		}
	}
	public void fadeOut()
	{
		if (audio1Volume > 0)
		{
			audio1Volume -= 0.1f * Time.deltaTime;
			GetComponent<AudioSource>().volume = audio1Volume;
		}
	}
	public void Main()
	{
		GetComponent<AudioSource>().Play();
	}

}
