/*
 * Collecting it switches the game materials to the City scene's curve.
 */
using UnityEngine;

public class SceneCurveProp : PropBase
{
    public override void GetItem()
    {
        GameMaterialsController.Instance.ChangeCurve(SceneType.City);
    }
}
