// Stand-ins for two camera image effects (a renderer's part, not rebuilt here): components that
// hold what the scripts set and draw nothing.
using UnityEngine;

public class OLDTVScreen : MonoBehaviour
{
    public float screenSaturation;
    public float noiseMagnetude;
    public float staticVertical;
    public float staticMagnetude;
}

public class AmplifyMotionEffect : MonoBehaviour
{
}
