// Stand-in for the CircleOutline text effect (VertexEffects asset, not rebuilt): the outline colour
// the game sets and whether it is on; nothing is drawn.
using UnityEngine;

namespace VertexEffects
{
    public class CircleOutline : MonoBehaviour
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
    }
}
