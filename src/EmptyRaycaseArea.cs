/*
 * Invisible UI graphic that builds no vertices but still takes up a raycast area.
 */
using UnityEngine.UI;

public class EmptyRaycaseArea : MaskableGraphic
{
    protected EmptyRaycaseArea() {
        useLegacyMeshGeneration = false;
    }
    protected override void OnPopulateMesh(VertexHelper toFill)
    {
        toFill.Clear();
    }
}
