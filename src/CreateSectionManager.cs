/*
 * Builds and recycles the endless track for a run. Init fetches the pools and sorts section table
 * rows into fly rows, a guide row and lists keyed by scene, speed tier and checkpoint flag.
 * StartRun resets the run and places the first section. Each later section is drawn from the list
 * that matches the pending state, picking among the least-used rows, and SetNextSectionData then
 * advances the tier. Items and roads registered through AddItem and AddRoad are updated in
 * OnUpdate and returned to their pools once the player has passed them. Init must run before
 * StartRun, because section selection reads the tables it fills.
 */
using PathologicalGames;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class CreateSectionManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; any code can read it once this component has awoken.
    /// </summary>
    public static CreateSectionManager Instance;

    /// <summary>
    /// With nextSpeedType, nextHasCheckPoint and curSpeedSectionIndex, this picks the sectionDict
    /// list for the next normal section; SetNextSectionData advances all four after each section.
    /// </summary>
    SceneType nextSceneType;

    /// <summary>
    /// Rows whose start and end scenes are both Null; CreateFlySection picks from these at random,
    /// outside the priority scheme.
    /// </summary>
    List<SectionStruct> flySectionStructList = new List<SectionStruct>();

    List<Section> flySectionList = new List<Section>();

    SpeedType nextSpeedType;

    bool nextHasCheckPoint = true;

    int curSpeedSectionIndex;

    /// <summary>
    /// Normal rows grouped by a key of start scene, speed tier and checkpoint flag; for example, a
    /// City3 row at tier One with a checkpoint is filed under "City3_One_True".
    /// </summary>
    Dictionary<string, List<SectionStruct>> sectionDict = new Dictionary<string, List<SectionStruct>>();

    SpawnPool roadPool;

    SpawnPool itemPool;

    public Transform setionPrefab;

    //用于引导的Section
    SectionStruct guideSectionStruct;

    //道路序号
    public int roadIndex;
    public int curRoadIndex;

    //飞行时间结束时创建最后的Section
    [HideInInspector]
    public bool isEndFlyTime = false;

    /// <summary>
    /// Live pooled items and roads; OnUpdate recycles them as the player passes, and the Remove
    /// methods clear them in bulk.
    /// </summary>
    List<ItemBase> itemList = new List<ItemBase>();
    List<RoadBase> roadList = new List<RoadBase>();

    List<Section> sectionList = new List<Section>();

    /// <summary>
    /// How far, in world z, the player must be past an item's DespawnZ or a road's end point before
    /// it is recycled.
    /// </summary>
    float despawnDis = 10f;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Both tables are cleared first, so calling this again rebuilds them rather than adding
    /// duplicate rows.
    /// </summary>
    public void Init()
    {
        roadPool = PoolManager.Pools["RoadPool"];
        itemPool = PoolManager.Pools["ItemPool"];

        sectionDict.Clear();
        flySectionStructList.Clear();

        InitSectionData();
    }

    /// <summary>
    /// Resets per-run state to tier One with a checkpoint, then places the first section; the lists
    /// are emptied here without recycling what they hold.
    /// </summary>
    public void StartRun(SceneType sType)
    {
        //预加载资源
        ResourcesLoadManager.Instance.PreLoadResoureces(sType);
        ResourcesLoadManager.Instance.UnLoadUnUsePoolItem();

        nextSpeedType = SpeedType.One;
        nextSceneType = sType;
        nextHasCheckPoint = true;
        curSpeedSectionIndex = 0;
        flySectionList.Clear();
        sectionList.Clear();
        roadList.Clear();
        itemList.Clear();

        roadIndex = 0;
        curRoadIndex = 0;

        isEndFlyTime = false;

        coinEulerAngles = 0f;

        CreateFirstSection();
    }

    /// <summary>
    /// A turn road changes only the scene type. Otherwise the counter advances, and when it reaches
    /// the tier's count the tier steps up (it stays at Four) and the counter returns to 0. With the
    /// default counts 1, 2, 2 and 3, the first section is tier One, the next two are Two, the next
    /// two Three, and the sixth onward Four. The checkpoint flag is then read from the tier's
    /// condition array at the new counter.
    /// </summary>
    void SetNextSectionData(SceneType sType, bool isTurnRoad = false)
    {
        nextSceneType = sType;
        if (!isTurnRoad)
        {
            curSpeedSectionIndex += 1;
            int curSpeedCount = SectionSettingData.Instance.GetSectionCountBySpeedType(nextSpeedType);
            if (curSpeedSectionIndex >= curSpeedCount)
            {
                if (nextSpeedType != SpeedType.Four)
                {
                    nextSpeedType += 1;
                }
                curSpeedSectionIndex = 0;
            }
            nextHasCheckPoint = SectionSettingData.Instance.GetHasCheckPointBySpeedTypeIndex(nextSpeedType, curSpeedSectionIndex);
        }
    }


    /// <summary>
    /// Reads table rows 1 to rowNum and skips rows with a non-empty type string. Scene and speed
    /// names are parsed with Enum.Parse, so a name that matches no member throws. Rows are sorted
    /// into the fly list, the guide slot or sectionDict.
    /// </summary>
    private void InitSectionData()
    {
        int rowNum = SingletonBase<SectionData>.Instance.GetDataRow();

        StringBuilder sb = new StringBuilder();

        for (int i = 1; i <= rowNum; i++)
        {
            //判断类型
            bool hasType = !string.IsNullOrEmpty(SingletonBase<SectionData>.Instance.GetTypeStr(i));
            if (hasType)
            {
                //说明还有其他类型的数据，不予处理
                continue;
            }


            string startSceneTypeStr = SingletonBase<SectionData>.Instance.GetStartSceneType(i);
            string endSceneTypeStr = SingletonBase<SectionData>.Instance.GetEndSceneType(i);
            string speedTypeStr = SingletonBase<SectionData>.Instance.GetSpeedType(i);

            SceneType startSceneType = (SceneType)System.Enum.Parse(typeof(SceneType), startSceneTypeStr);
            SceneType endSceneType = (SceneType)System.Enum.Parse(typeof(SceneType), endSceneTypeStr);
            SpeedType speedType = (SpeedType)System.Enum.Parse(typeof(SpeedType), speedTypeStr);
            bool hasTurnDoor = SingletonBase<SectionData>.Instance.GetHasTurnDoor(i);
            bool hasCheckPoint = SingletonBase<SectionData>.Instance.GetHasCheckPoint(i);

            SectionStruct sectionStruct = new SectionStruct();
            sectionStruct.id = i;
            sectionStruct.sectionId = SingletonBase<SectionData>.Instance.GetItemId(i);
            sectionStruct.priority = 0;
            sectionStruct.startSceneType = startSceneType;
            sectionStruct.endSceneType = endSceneType;
            sectionStruct.speedType = speedType;
            sectionStruct.hasTurnDoor = hasTurnDoor;
            sectionStruct.hasCheckPoint = hasCheckPoint;

            if (startSceneType == SceneType.Null && endSceneType == SceneType.Null)
            {
                flySectionStructList.Add(sectionStruct);
            }
            else if(sectionStruct.sectionId == SectionSettingData.Instance.guideSectionId)
            {
                guideSectionStruct = sectionStruct;
            }
            else
            {
                // Rows are filed by start scene because the next lookup uses the previous
                // section's end scene, which keeps scenes continuous from one section to the next.
                // The format must match GetSectionStructList.
                sb.Append(startSceneTypeStr);
                sb.Append("_");
                sb.Append(speedTypeStr);
                sb.Append("_");
                sb.Append(hasCheckPoint.ToString());
                string typeKey = sb.ToString();
                List<SectionStruct> tempList;
                if (sectionDict.ContainsKey(typeKey))
                {
                    tempList = sectionDict[typeKey];
                }
                else
                {
                    tempList = new List<SectionStruct>();
                }
                tempList.Add(sectionStruct);
                sectionDict[typeKey] = tempList;
                // Resets the shared builder so the next row's key starts empty.
                sb.Length = 0;
            }
        }
    }

    /// <summary>
    /// Sections are instantiated rather than pooled, placed under this manager at pos with zero
    /// rotation, and sorted into the fly or normal list by the isFlySection flag the caller has
    /// just set.
    /// </summary>
    private Section CreateSection(SectionStruct sectionStruct, Vector3 pos)
    {
        Transform setionTran = Instantiate(setionPrefab);
        setionTran.parent = transform;

        setionTran.position = pos;
        setionTran.eulerAngles = Vector3.zero;

        Section section = setionTran.GetComponent<Section>();

        section.InitById(sectionStruct.id, sectionStruct.sectionId);

        if (sectionStruct.isFlySection)
        {
            flySectionList.Add(section);
        }
        else
        {
            sectionList.Add(section);
        }
        return section;

    }

    /// <summary>
    /// The first section goes at z 23.5. On first entry the guide row replaces the drawn row, and
    /// the tier state is left alone so the first normal section is still tier One. The drawn row's
    /// priority has still been raised.
    /// </summary>
    public void CreateFirstSection()
    {
        SectionStruct sectionStruct = GetSectionByPriority();
        if (SingletonBase<PlayerData>.Instance.GetIsFirstEnterGame())
        {
            sectionStruct = guideSectionStruct;
        }
        // The flag is written on the shared row object, which CreateSection reads immediately
        // afterwards.
        sectionStruct.isFlySection = false;
        Section section = CreateSection(sectionStruct, new Vector3(0f, 0f, 23.5f));

        if (!SingletonBase<PlayerData>.Instance.GetIsFirstEnterGame())
        {
            SetNextSectionData(sectionStruct.endSceneType);
        }
    }

    /// <summary>
    /// After placing the section, the tier state advances and nextSceneType becomes this section's
    /// end scene.
    /// </summary>
    public void CreateNextSection(Vector3 pos)
    {
        SectionStruct sectionStruct = GetSectionByPriority();
        sectionStruct.isFlySection = false;
        Section section = CreateSection(sectionStruct, pos);

        SetNextSectionData(sectionStruct.endSceneType);
    }

    /// <summary>
    /// Any fly row may come up again, since no priority is tracked; an empty list only prints a
    /// message.
    /// </summary>
    public void CreateFlySection(Vector3 pos)
    {
        if (flySectionStructList == null || flySectionStructList.Count < 1)
        {
            print("FlySectionStructList数据为空！");
        }

        int random = Random.Range(0, flySectionStructList.Count);

        SectionStruct sectionStruct = flySectionStructList[random];

        sectionStruct.isFlySection = true;

        Section section = CreateSection(sectionStruct, pos);

    }


    /// <summary>
    /// Builds the key from the pending scene, tier and checkpoint flag in the same format as
    /// InitSectionData, and returns null when no row was filed under it.
    /// </summary>
    List<SectionStruct> GetSectionStructList()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(nextSceneType.ToString());
        sb.Append("_");
        sb.Append(nextSpeedType.ToString());
        sb.Append("_");
        sb.Append(nextHasCheckPoint.ToString());
        string typeKey = sb.ToString();
        if (sectionDict.ContainsKey(typeKey))
        {
            return sectionDict[typeKey];
        }
        return null;
    }

    /// <summary>
    /// Sorts ascending, so the least-picked rows come first.
    /// </summary>
    private int CompareSection(SectionStruct x, SectionStruct y)
    {
        return x.priority.CompareTo(y.priority);
    }

    /// <summary>
    /// Sorts the matching list, gathers the leading run of rows that share the lowest priority, and
    /// picks one at random. SectionStruct is a class, so the increment changes the row stored in
    /// sectionDict, and the rows rotate. For example, with priorities 0, 0 and 1, one of the zeros
    /// is picked and becomes 1, and the other zero is the only choice next time.
    /// </summary>
    SectionStruct GetSectionByPriority()
    {
        List<SectionStruct> sectionStructList = GetSectionStructList();
        if (sectionStructList == null || sectionStructList.Count < 1)
        {
            print("SectionStructList数据为空！");
        }

        sectionStructList.Sort(CompareSection);

        List<SectionStruct> sortList = new List<SectionStruct>();
        sortList.Add(sectionStructList[0]);

        for (int i = 1; i < sectionStructList.Count; i++)
        {
            if (sectionStructList[i].priority != sectionStructList[0].priority)
            {
                break;
            }
            else
            {
                sortList.Add(sectionStructList[i]);
            }
        }

        int random = Random.Range(0, sortList.Count);

        SectionStruct sectionStruct = sortList[random];

        sectionStruct.priority++;

        return sectionStruct;
    }

    /// <summary>
    /// Recycles every section, item and road.
    /// </summary>
    public void ClearAll()
    {
        RemoveAllSection();
        RemoveAllItem();
        RemoveAllRoad();
    }

    /// <summary>
    /// Clears the track except for the current road's line. Empty transition pieces are laid from
    /// posZ - 3.8 onward, and the next normal section for sType is placed just beyond them. If no
    /// current road exists, GetCurRoad returns null.
    /// </summary>
    public void ClearAllWithoutCurRoad(float posZ,SceneType sType)
    {
        SetNextSectionData(sType, true);
        RemoveAllSection();
        RemoveAllItem();
        RoadBase roadBase = GetCurRoad();
        Vector3 curPos = roadBase.endPointTran.position;
        curPos.z = posZ;    
        // The coroutine spawns its first piece before it yields, so that piece is already in
        // roadList with roadId -1 when the next line runs.
        StartCoroutine(CreateEmptyRoad(sType, curPos - new Vector3(0f, 0f, 3.8f)));
        // Recycles every road whose roadId is not -1, leaving only the empty pieces.
        RemoveRoadWithoutById(-1);

        // The offset equals the span of the empty pieces: -3.8 + 3 × 43.8 = 127.6 for City3, and
        // -3.8 + 13 × 43.8 = 565.6 otherwise.
        float disZ = 127.6f;
        if (sType == SceneType.City3)
        {
            disZ = 127.6f;
        }
        else
        {
            disZ = 565.6f;
        }

        CreateNextSection(curPos + new Vector3(0f, 0f, disZ));
    }

    //间隔式创建
    IEnumerator CreateEmptyRoad(SceneType sType,Vector3 pos)
    {
        // Both prefab names come from SectionSettingData arrays indexed by the scene's enum value.
        string roadPrefabName = SectionSettingData.Instance.GetTurnRoadName(sType);

        string environmentPrefabName = SectionSettingData.Instance.GetTurnEnvironmentName(sType);

        int roadCount = 3;
        if (sType == SceneType.City3)
        {
            roadCount = 3;
        }
        else
        {
            roadCount = 13;
        }


        //创建路面环境
        for (int i = 0; i < roadCount; i++)
        {
            // Each piece is reset to pos with default rotation and scale, and given roadId -1 so
            // that RemoveRoadWithoutById(-1) keeps it.
            Transform roadTran = roadPool.Spawn(roadPrefabName);
            RoadBase roadBase = roadTran.GetComponent<RoadBase>();
            roadTran.position = pos;
            roadTran.eulerAngles = Vector3.zero;
            roadTran.localScale = Vector3.one;
            roadTran.gameObject.SetActive(true);
            roadBase.Init(-1, -1);

            ItemOtherInfo.Instance.SetOtherInfoWithEnvironment(roadTran, environmentPrefabName);

            AddRoad(roadBase);

            pos = pos + new Vector3(0f, 0f, 43.8f);
            // Waits until the frame count is a multiple of ten before the next piece, spreading
            // spawns over frames; if the current frame already is one, the next piece spawns at
            // once.
            while (Time.frameCount % 10 != 0)
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }

    public void OnUpdate(float deltaTime)
    {
        sectionCount = sectionList.Count;
        // Loops backwards so that RemoveAt does not shift entries not yet visited. Unity's
        // equality treats a destroyed section as null, so it is dropped from the list.
        for (int i = sectionCount - 1; i >= 0; i--)
        {
            if (sectionList[i] == null)
            {
                sectionList.RemoveAt(i);
            }
            else
            {
                sectionList[i].OnUpdate(deltaTime);
            }
        }

        sectionCount = flySectionList.Count;
        for (int i = sectionCount - 1; i >= 0; i--)
        {
            if (flySectionList[i] == null)
            {
                flySectionList.RemoveAt(i);
            }
            else
            {
                flySectionList[i].OnUpdate(deltaTime);
            }
        }

        playerZ = PlayerController.Instance.transform.position.z;

        itemCount = itemList.Count;
        for (int i = itemCount - 1; i >= 0; i--)
        {
            //item自身的更新
            itemBase = itemList[i];
            itemBase.OnUpdate(deltaTime);
            // Items update every frame but are checked for recycling only on every tenth frame.
            // For example, with player z 120 and DespawnZ 105, 15 > 10 and the item is recycled.
            if (Time.frameCount % 10 != 0)
            {
                continue;
            }
            //检查回收
            if (playerZ - itemBase.DespawnZ > despawnDis)
            {
                // Items with id 6 are treated as groups and cast to GroupBase, so their children
                // are despawned before the group itself.
                if (itemBase.id == 6)
                {
                    RecycleGroup(itemBase);
                }
                else
                {
                    itemPool.Despawn(itemBase.transform);
                }
                // The group coroutine has already run its first step synchronously by the time
                // Recycle is called.
                itemBase.Recycle();
                itemList.RemoveAt(i);
            }
        }

        // Only the first road is checked, so at most one road is recycled per check; this relies
        // on AddRoad appending roads front to back.
        if (Time.frameCount % 10 == 0 && roadList.Count > 0)
        {
            roadBase = roadList[0];
            if (playerZ - roadBase.endPointTran.position.z > despawnDis)
            {
                RecycleRoad(roadBase.transform);
                roadList.RemoveAt(0);
            }
        }
    }

    void RecycleGroup(ItemBase itemBase,bool quickly = false)
    {
        StartCoroutine(IERecycleGroup(itemBase, quickly));
    }

    /// <summary>
    /// Works from the last child to the first: each child is recycled, despawned and moved under
    /// the pool, then the group is despawned. Unless quickly is set, one child is handled per
    /// frame.
    /// </summary>
    IEnumerator IERecycleGroup(ItemBase itemBase, bool quickly)
    {
        GroupBase groupBase = (GroupBase)itemBase;
        int childCount = groupBase.itemList.Count;
        for (int j = childCount - 1; j >= 0; j--)
        {
            groupBase.itemList[j].Recycle();
            itemPool.Despawn(groupBase.itemList[j].transform);
            groupBase.itemList[j].transform.parent = itemPool.transform;
            groupBase.itemList.RemoveAt(j);
            if (!quickly)
            {
                yield return new WaitForEndOfFrame();
            }
                
        }
        itemPool.Despawn(itemBase.transform);
    }

    void SetGroupDoubleCoin(ItemBase itemBase)
    {
        GroupBase groupBase = (GroupBase)itemBase;
        StartCoroutine(IEGroupDoubleCoin(groupBase));
    }

    /// <summary>
    /// Marks coin children one per frame. Because this spans frames, the group may be despawned or
    /// shrink meanwhile, so the group, its list and the index are rechecked at each step and null
    /// children are skipped.
    /// </summary>
    IEnumerator IEGroupDoubleCoin(GroupBase groupBase)
    {
        int childCount = groupBase.itemList.Count;
        for (int j = 0; j < childCount; j++)
        {
            if (groupBase == null || groupBase.itemList == null)
            {
                break;
            }
            if (j >= groupBase.itemList.Count)
            {
                break;
            }
            if (groupBase.itemList[j] == null)
            {
                continue;
            }
            if (groupBase.itemList[j].id == (int)ItemType.Coin)
            {
                CoinProp coinProp = (CoinProp)groupBase.itemList[j];
                coinProp.SetDoubleCoin(true);
                yield return new WaitForEndOfFrame();
            }
        }
    }

    public void AddItem(ItemBase item)
    {
        itemList.Add(item);
    }

    /// <summary>
    /// Groups are recycled with quickly set, so all their children go in this frame.
    /// </summary>
    public void RemoveAllItem()
    {
        itemCount = itemList.Count;
        for (int i = itemCount - 1; i >= 0; i--)
        {
            if (itemList[i].id == 6)
            {
                RecycleGroup(itemList[i], true);
            }
            else
            {
                itemPool.Despawn(itemList[i].transform);
            }
            itemList[i].Recycle();
            itemList.RemoveAt(i);
        }
    }

    /// <summary>
    /// Removes items whose z is less than distance ahead of playerPosZ, which includes every item
    /// behind the player. Items in ignoreIdList, and id-22 items when isKeepTurnDoor is set, are
    /// kept; these two checks apply only to non-group items. Nothing changes when no current road
    /// is found.
    /// </summary>
    public void RemoveItemByDistance(float playerPosZ, float distance,bool isKeepTurnDoor = true)
    {
        itemCount = itemList.Count;

        //City3专用
        float defaultRecyclePosZ = int.MaxValue;
        RoadBase curRoad = GetCurRoad();
        if (curRoad == null)
        {
            Debug.Log("Road is Null");
            return;
        }
        SceneType curSceneType = curRoad.startSceneType;

        // In City3, the first id-62 item ahead of the player, in list order, sets a z cutoff, and
        // later the id-62 items and every item beyond the cutoff are kept. With no such item the
        // cutoff stays at int.MaxValue.
        if (curSceneType == SceneType.City3)
        {
            for (int i = 0; i < itemCount; i++)
            {
                if (itemList[i].id == 62)
                {
                    if (itemList[i].transform.position.z > playerPosZ)
                    {
                        defaultRecyclePosZ = itemList[i].transform.position.z;
                        break;
                    }
                }
            }
        }


        // Loops backwards so that RemoveAt does not skip entries.
        for (int i = itemCount - 1; i >= 0; i--)
        {
            if (itemList[i].transform.position.z - playerPosZ < distance)
            {
                //City3专用
                if (curSceneType == SceneType.City3)
                {
                    if (itemList[i].id == 62 || itemList[i].transform.position.z > defaultRecyclePosZ)
                    {
                        continue;
                    }
                }
                if (itemList[i].id == 6)
                {
                    RecycleGroup(itemList[i], true);
                }
                else
                {
                    //检查是否忽略
                    if(SectionSettingData.Instance.ignoreIdList.Contains(itemList[i].id))
                    {
                        continue;
                    }
                    //是否保留传送门
                    if (isKeepTurnDoor)
                    {
                        if (itemList[i].id == 22)
                        {
                            continue;
                        }
                    }
                    itemPool.Despawn(itemList[i].transform);

                }
                itemList[i].Recycle();
                itemList.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Plain coins switch immediately, while each group passes its coin children to a coroutine
    /// that switches one per frame.
    /// </summary>
    public void SetDoubleCoin()
    {
        itemCount = itemList.Count;
        for (int i = 0; i < itemCount; i++)
        {
            if (itemList[i] == null)
            {
                continue;
            }
            //检查是否是组
            if (itemList[i].id == 6)
            {
                SetGroupDoubleCoin(itemList[i]);
            }
            else if (itemList[i].id == (int)ItemType.Coin)
            {
                CoinProp coinProp = (CoinProp)itemList[i];
                coinProp.SetDoubleCoin(true);
            }
        }
    }


    /// <summary>
    /// Only the first child of EnvironmentGroup is despawned. It is moved under the pool's
    /// transform so that it is no longer inside the road when the road is despawned.
    /// </summary>
    private void RecycleRoad(Transform roadTran)
    {
        //先回收Environment，再回收Road

        Transform environmentGroup = roadTran.Find("EnvironmentGroup");
        if (environmentGroup.childCount > 0)
        {
            Transform sceneTran = environmentGroup.GetChild(0);
            roadPool.Despawn(sceneTran);

            sceneTran.parent = roadPool.transform;
        }

        roadPool.Despawn(roadTran);
    }


    public void AddRoad(RoadBase road)
    {
        roadList.Add(road);
    }

    public void RemoveAllRoad()
    {
        roadCount = roadList.Count;
        for (int i = roadCount - 1; i >= 0; i--)
        {
            RecycleRoad(roadList[i].transform);
            roadList.RemoveAt(i);
        }
    }

    /// <summary>
    /// Recycles every road except those whose roadId equals Id.
    /// </summary>
    public void RemoveRoadWithoutById(int Id)
    {
        roadCount = roadList.Count;
        for (int i = roadCount - 1; i >= 0; i--)
        {
            if (roadList[i].roadId == Id)
            {
                continue;
            }
            RecycleRoad(roadList[i].transform);
            roadList.RemoveAt(i);
        }
    }

    /// <summary>
    /// Returns the first road whose roadId equals curRoadIndex, or null when none matches.
    /// </summary>
    public RoadBase GetCurRoad()
    {
        roadCount = roadList.Count;
        for (int i = 0; i < roadCount; i++)
        {
            if (roadList[i].roadId == curRoadIndex)
            {
                return roadList[i];
            }
        }
        return null;
    }

    public void RemoveSection(Section section)
    {
        sectionList.Remove(section);
    }

    public void RemoveAllSection()
    {
        sectionCount = sectionList.Count;
        for (int i = sectionCount - 1; i >= 0; i--)
        {
            sectionList[i].Recycle();
        }
    }

    /// <summary>
    /// Fly sections are destroyed rather than pooled, to match how CreateSection instantiates them.
    /// </summary>
    public void RemoveAllFlySection()
    {
        sectionCount = flySectionList.Count;
        for (int i = sectionCount - 1; i >= 0; i--)
        {
            Destroy(flySectionList[i].gameObject);
            flySectionList.RemoveAt(i);
        }
    }

    //金币一直旋转
    float coinEulerAngles = 0;
    /// <summary>
    /// Returns the angle before adding the step, so successive calls with the default step of 15
    /// give 0, 15, 30, and so on; after 24 calls the running total is 360 and the result wraps to
    /// 0.
    /// </summary>
    public float GetCoinEulerAngles()
    {
        float tempAngles = coinEulerAngles % 360f;
        coinEulerAngles += SectionSettingData.Instance.coinDeltaAngle;
        return tempAngles;
    }

    /// <summary>
    /// Scratch fields reused by several methods as loop counts and temporaries; they carry nothing
    /// between calls.
    /// </summary>
    int roadCount;
    int itemCount;
    int sectionCount;
    float playerZ;
    RoadBase roadBase;
    ItemBase itemBase;
}
