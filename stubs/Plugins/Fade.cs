// Stand-in for the Fade utility script (not its code): coroutines that move a material's alpha.
using System.Collections;
using UnityEngine;

public class Fade
{
    public static Fade use = new Fade();

    public IEnumerator Alpha(Material material, float start, float end, float timer)
    {
        for (float t = 0; t < 1; t += Time.deltaTime / timer)
        {
            Color c = material.color;
            c.a = start + (end - start) * t;
            material.color = c;
            yield return null;
        }
        Color last = material.color;
        last.a = end;
        material.color = last;
    }
}
