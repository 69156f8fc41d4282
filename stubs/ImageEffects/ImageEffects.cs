// Stand-in for Unity's Standard Assets image effects (a renderer's effects, not rebuilt): plain
// behaviours whose only state is enabled.
namespace UnityStandardAssets.ImageEffects
{
    public class Bloom : UnityEngine.MonoBehaviour
    {
    }

    public class ScreenSpaceAmbientOcclusion : UnityEngine.MonoBehaviour
    {
    }
}
