/*
 * Draws four corner images in each GUI pass, but only while time is running and a main camera
 * exists.
 */
using System;
using UnityEngine;

[Serializable]
public class HUD : MonoBehaviour
{
    public Texture2D BottomLeft;
    public Texture2D BottomRight;
    public Texture2D TopLeft;
    public Texture2D TopRight;

    public virtual void OnGUI()
    {
        if (UnityEngine.Time.timeScale > 0 && UnityEngine.Camera.main)
        {
            GUI.Label(new Rect(0, UnityEngine.Screen.height - 115, 172, 117), this.BottomLeft);
            // The right-hand images are placed by subtracting from the screen width, so they stay
            // anchored to the right edge at any resolution.
            GUI.Label(new Rect(UnityEngine.Screen.width - 163, UnityEngine.Screen.height - 115, 172, 117), this.BottomRight);
            GUI.Label(new Rect(0, 10, 234, 56), this.TopLeft);
            GUI.Label(new Rect(UnityEngine.Screen.width - 210, 10, 234, 56), this.TopRight);
        }

    }

}
