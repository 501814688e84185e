/*
 * Shows a loading scene for four seconds, loads the requested level and then destroys its own
 * object. Meanwhile Start lowers the menu music volume by 0.25 per second and never stops.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Loading : MonoBehaviour
{
    public GameObject MenuAudio;

    public virtual IEnumerator loadLevel(string levelName)
    {
        Application.LoadLevel("Loading");
        yield return new WaitForSeconds(4);
        Application.LoadLevel(levelName);
        UnityEngine.Object.Destroy(this.gameObject);
    }

    public virtual IEnumerator Start()
    {
        while (true)
        {
            this.MenuAudio.audio.volume -= 0.25f * Time.deltaTime;
            yield return null;
        }
    }

    public virtual void Main()
    {
        UnityEngine.Object.DontDestroyOnLoad(this);
    }

}
