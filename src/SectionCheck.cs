/*
 * Tracks road changes through trigger colliders. Entering an "EnterRoadCollider" records the road
 * id in CreateSectionManager and changes the fog for that road's start scene type. The last
 * collider hit is remembered, so hitting the same one twice in a row is ignored.
 */
using UnityEngine;

public class SectionCheck : MonoBehaviour {

    Collider preCollider;
    RoadBase roadBase;


    void OnTriggerEnter(Collider col)
    {
        if(col.CompareTag("EnterRoadCollider"))
        {
            if(col == preCollider)
            {
                return;
            }
            preCollider = col;
            roadBase = col.transform.parent.GetComponent<RoadBase>();         
            CreateSectionManager.Instance.curRoadIndex = roadBase.roadId;

            FogController.Instance.ChangeFog(SingletonBase<QualitySetting>.Instance.CurDeviceQualityLevel,roadBase.startSceneType,true);

        }
        else if(col.CompareTag("LeaveRoadCollider"))
        {
            if (col == preCollider)
            {
                return;
            }
            preCollider = col;
           roadBase= col.transform.parent.GetComponent<RoadBase>();
        }
    }

}
