/*
 * Fades the attached light to zero at a steady rate after a delay, or removes itself if the object
 * has no light. Start works out the rate, and Update counts the delay down before lowering the
 * intensity each frame.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class FadeLight : MonoBehaviour
{
    public float delay = 0f;
    public float fadeTime;
    private float fadeSpeed = 0f;
    private float intensity = 0f;
    private Color color = default(Color);

    public virtual void Start()
    {
        if (this.light == null)
        {
            UnityEngine.Object.Destroy(this);
        }
        else
        {
            this.intensity = this.light.intensity;
            this.fadeTime = Mathf.Abs(this.fadeTime);
            if (this.fadeTime > 0)
            {
                // The rate empties the intensity in fadeTime seconds, so an intensity of 2 with a
                // fadeTime of 4 fades at 0.5 per second.
                this.fadeSpeed = this.intensity / this.fadeTime;
            }
            else
            {
                this.fadeSpeed = this.intensity;
            }
        }
    }

    public virtual void Update()
    {
        if (this.delay > 0)
        {
            this.delay -= UnityEngine.Time.deltaTime;
        }
        else if (this.intensity > 0)
        {
            this.intensity -= this.fadeSpeed * UnityEngine.Time.deltaTime;
            this.light.intensity = this.intensity;
        }

    }

}
