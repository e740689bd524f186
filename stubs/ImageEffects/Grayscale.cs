// Stand-in for the Grayscale image effect (Unity Standard Assets, not rebuilt): a camera effect the
// game turns on and off; nothing is drawn.
namespace UnityStandardAssets.ImageEffects
{
    public class Grayscale : ImageEffectBase
    {
    }
}
