// Stand-ins for the camera image effects (not their code): they hold their settings and enabled
// flag and render nothing.
using UnityEngine;

public class Fisheye : MonoBehaviour
{
    public float strengthX = 0.05f;
    public float strengthY = 0.05f;
}
public class GrayscaleEffect : MonoBehaviour { }
public class BlurEffect : MonoBehaviour { }
public class CameraMBlurScript : MonoBehaviour { }
public class Vignetting : MonoBehaviour { }
public class glareFxCheapSM20 : MonoBehaviour { }
