/*
 * A road that also looks up a TurnEndPoint child marker when it is not assigned.
 */
using UnityEngine;

public class TurnRoadBase : RoadBase
{
    public Transform turnEndPointTran;

    public override void Init(int Id, int sId)
    {
        base.Init(Id, sId);
        if (turnEndPointTran == null)
        {
            turnEndPointTran = transform.Find("TurnEndPoint");
        }
    }
}
