/*
 * Continuously fades this object's GUITexture colour from color to color2 and back, driven by
 * Time.time.
 */
using System;
using UnityEngine;

[Serializable]
public class AlphaPing : MonoBehaviour
{
    public Color color;
    public Color color2;
    public virtual void Update()
    {
        ((GUITexture)GetComponent(typeof(GUITexture))).color = Color.Lerp(color, color2, Mathf.PingPong(Time.time, 1.2f));
    }
}
