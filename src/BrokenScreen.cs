using System;
using UnityEngine;

// A script that jitters a shared material's texture offset to look like a broken screen.
[Serializable]
public class BrokenScreen : MonoBehaviour
{
    //The created brokenMaterial
    [NonSerialized]
    public static Material brokenMaterial;

    public virtual void Start()
    {
        // Create the material copy (Only once though; we don't want a material copy per instance)
        if (brokenMaterial == null)
        {
            brokenMaterial = new Material(renderer.sharedMaterial);
        }
        // Assign the material
        renderer.material = brokenMaterial;
    }

    // Called each time the object is about to be rendered
    public virtual void OnWillRenderObject()
    {
        // Do nothing when game is paused
        if (Time.timeScale > 0.0f)
        {
            // Shift the texture horizontally by a random amount
            var x = brokenMaterial.mainTextureOffset.x + UnityEngine.Random.Range(1f, 2f);
            var y = brokenMaterial.mainTextureOffset.y;
            brokenMaterial.mainTextureOffset = new Vector2(x, y);
        }
    }
}
