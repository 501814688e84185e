/*
 * Makes this object's AudioSource ignore the global listener volume from the start.
 */
using System;
using UnityEngine;

[Serializable]
public class IgnoreListenerVolume : MonoBehaviour
{	
	public virtual void Start()
	{
		GetComponent<AudioSource>().ignoreListenerVolume = true;
	}
}
