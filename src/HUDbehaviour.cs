/*
 * Keeps a GUITexture shown and laid out while time runs and a main camera exists, and hides it
 * otherwise. The guiType field picks the layout. Hud stretches the texture over the whole screen,
 * and each bar type only moves its vertical position to a fixed offset from the middle of the
 * screen. The layout is worked out again every frame, so it follows changes in resolution.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class HUDbehaviour : MonoBehaviour
{
    public GUItype guiType;

    public virtual void Start()
    {
        ((GUITexture) this.GetComponent(typeof(GUITexture))).enabled = true;
    }

    public virtual void Update()
    {
        if (UnityEngine.Time.timeScale > 0 && UnityEngine.Camera.main)
        {
            ((GUITexture) this.GetComponent(typeof(GUITexture))).enabled = true;
            if (this.guiType == GUItype.Hud)
            {
                // Rect is a value type, so each field is changed on a copy that is then written
                // back. Reading pixelInset again before each change picks up the previous write.
                Rect inset = ((GUITexture) this.GetComponent(typeof(GUITexture))).pixelInset;
                inset.width = UnityEngine.Screen.width;
                ((GUITexture) this.GetComponent(typeof(GUITexture))).pixelInset = inset;
                inset = ((GUITexture) this.GetComponent(typeof(GUITexture))).pixelInset;
                inset.height = UnityEngine.Screen.height;
                ((GUITexture) this.GetComponent(typeof(GUITexture))).pixelInset = inset;
                inset = ((GUITexture) this.GetComponent(typeof(GUITexture))).pixelInset;
                // With x at minus half the width and the width equal to the screen width, the
                // texture spans the screen around its center. On a screen 1280 pixels wide, x is
                // -640.
                inset.x = -UnityEngine.Screen.width / 2;
                ((GUITexture) this.GetComponent(typeof(GUITexture))).pixelInset = inset;
                inset = ((GUITexture) this.GetComponent(typeof(GUITexture))).pixelInset;
                // The division is on integers, so a screen 721 pixels high gives 360 and y becomes
                // -363, three pixels lower than an exact centered fill.
                inset.y = -(UnityEngine.Screen.height / 2) - 3;
                ((GUITexture) this.GetComponent(typeof(GUITexture))).pixelInset = inset;
            }

            if (this.guiType == GUItype.EXPbar)
            {
                Rect inset = ((GUITexture) this.GetComponent(typeof(GUITexture))).pixelInset;
                inset.y = UnityEngine.Screen.height / 2 - 28;
                ((GUITexture) this.GetComponent(typeof(GUITexture))).pixelInset = inset;
            }

            if (this.guiType == GUItype.progressBar)
            {
                Rect inset = ((GUITexture) this.GetComponent(typeof(GUITexture))).pixelInset;
                inset.y = UnityEngine.Screen.height / 2 - 30;
                ((GUITexture) this.GetComponent(typeof(GUITexture))).pixelInset = inset;
            }

            if (this.guiType == GUItype.energyBar)
            {
                Rect inset = ((GUITexture) this.GetComponent(typeof(GUITexture))).pixelInset;
                inset.y = UnityEngine.Screen.height / 2 - 37;
                ((GUITexture) this.GetComponent(typeof(GUITexture))).pixelInset = inset;
            }

            if (this.guiType == GUItype.HPbar)
            {
                Rect inset = ((GUITexture) this.GetComponent(typeof(GUITexture))).pixelInset;
                inset.y = UnityEngine.Screen.height / 2 - 42;
                ((GUITexture) this.GetComponent(typeof(GUITexture))).pixelInset = inset;
            }

        }
        else
        {
            ((GUITexture) this.GetComponent(typeof(GUITexture))).enabled = false;
        }

    }

}
