/*
 * Holds a road piece's ids, scene and type, and its start and end markers, which the manager reads
 * for placement and recycling.
 */
using UnityEngine;

public class RoadBase : MonoBehaviour
{
    //场景预设Id
    public int roadId;     //RoadGroundPool中的Pool的ID
    [HideInInspector]
    public int sectionId;      //SectionPool中的图片ID
    //场景属性
    public SceneType startSceneType;
    public SceneType endSceneType;

    public RoadType roadType;

    public Transform startPointTran;
    public Transform endPointTran;

    /// <summary>
    /// Stores the ids; markers not assigned in the inspector are looked up as the StartPoint and
    /// EndPoint children.
    /// </summary>
    public virtual void Init(int Id, int sId)
    {
        roadId = Id;
        sectionId = sId;
        if (startPointTran == null)
        {
            startPointTran = transform.Find("StartPoint");
        }
        if (endPointTran == null)
        {
            endPointTran = transform.Find("EndPoint");
        }
    }
}
