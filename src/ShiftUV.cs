/*
 * Applies offsetVector again as the material's main texture offset every frame.
 */
using System;
using UnityEngine;

[Serializable]
public class ShiftUV : MonoBehaviour
{
    public Vector2 offsetVector;

    public virtual void Update()
    {
        this.renderer.material.mainTextureOffset = this.offsetVector;
    }

}
