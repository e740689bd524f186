/// <summary>
/// One section table row plus its running pick priority, shared by reference between the manager's
/// lookup lists.
/// </summary>
public class SectionStruct
{
    public int id; //SectionData表中系列化的ID

    public int sectionId; //对应6-2 路段地图中解析出来的表格ID

    public int priority; //优先级，提出来统一管理

    public SceneType startSceneType;

    public SceneType endSceneType;

    public SpeedType speedType;

    public bool hasTurnDoor;

    public bool hasCheckPoint;

    public bool isFlySection;

}
