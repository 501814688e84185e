/*
 * Scrolls the main texture vertically at scrollSpeed per second, taking the offset from the total
 * elapsed time, so after 10 seconds at 0.1 the offset is 1.
 */
using System;
using UnityEngine;

[Serializable]
public class UVScroller : MonoBehaviour
{
    public float scrollSpeed;

    public UVScroller()
    {
        this.scrollSpeed = 0.1f;
    }

    public virtual void Update()
    {
        float offset = UnityEngine.Time.time * this.scrollSpeed;
        Material material = this.renderer.material;
        material.SetTextureOffset("_MainTex", new Vector2(0, offset));
    }

}
