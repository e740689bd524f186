/*
 * Builds one track section from text data and spawns its contents as the player approaches.
 * InitById parses the section record, which lists item-group and road-group entries. Each group's
 * records are parsed, cached in static tables, cloned into itemInfoList or roadInfoList, then
 * offset to world positions. Every fifth frame, OnUpdate spawns pooled items within spawnDis of
 * the player and at most one road piece within roadSpawnDis. The last road piece asks the manager
 * for the next section, and once both lists are empty the section removes itself. Items with id
 * "6" spawn their children over several frames.
 */
using UnityEngine;
using PathologicalGames;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

[ExecuteInEditMode]
public class Section : MonoBehaviour
{
	#region 静态容器

	/// <summary>
	/// Parsed record lists keyed by integer id, shared by every Section. Group lists are cloned
	/// before use because positions in the clones are later changed in place.
	/// </summary>
	public static Hashtable groupCacheTable = new Hashtable();

	public static Hashtable itemCacheTable = new Hashtable();

	public static Hashtable roadCacheTable = new Hashtable();

	public static Hashtable sectionCacheTable = new Hashtable();

	#endregion

	#region 对象池变量

	private SpawnPool itemPool;

	private SpawnPool roadPool;

	#endregion

	#region 临时变量

	private int id;

	private int sectionId;

	private ItemBase itemBase;

	private RoadBase roadBase;

	private Transform itemTran;

	private Transform roadTran;

	private float playerZ;

	/// <summary>
	/// Counts the items spawned in the current pass, so that many entries can be removed from the
	/// front of itemInfoList afterwards.
	/// </summary>
	private int itemCreateIndex;

	private int itemCount;

	private int roadCount;

	/// <summary> 路面数据列表 </summary>
	private List<ItemContentStru> roadInfoList = new List<ItemContentStru>();

	private List<ItemContentStru> itemInfoList = new List<ItemContentStru>();

	/// <summary> 道具生成距离 </summary>
	private float spawnDis = 150;

	/// <summary> 路面生成距离 </summary>
	private float roadSpawnDis = 80;

	/// <summary>
	/// Caps how many items per pass may use a prefab the pool did not yet hold. With 1, the pass
	/// ends right after the first such item.
	/// </summary>
	private int loadResCountLimit = 1;

	#endregion

	public void InitById(int id, int sectionId)
	{
		// The road spawn distance is replaced by the far-clip value stored for the current device
		// quality level.
		roadSpawnDis = SectionSettingData.Instance.farClipPlaneArr[(int)QualitySetting.Instance.CurDeviceQualityLevel];
		//初始化对象池
		itemPool = PoolManager.Pools["ItemPool"];
		roadPool = PoolManager.Pools["RoadPool"];
		this.id = id;
		this.sectionId = sectionId;
		//初始化数据列表
		itemInfoList.Clear();
		roadInfoList.Clear();
		//根据数据生成单元
		GenerateSectionByID();
		// Must run after GenerateSectionByID has filled both lists, because it adds the section's
		// world position to every entry.
		QuickSortItem();
    }

	public void OnUpdate(float deltaTime)
	{
        //隔帧刷新
        if (Time.frameCount % 5 == 0)
        {
			CreatePrefabByDistance();
        }
    }

	/// <summary>
	/// 根据走的距离,生成道具和路面
	/// </summary>
	private void CreatePrefabByDistance()
	{
		int loadResCount = 0; //加载资源的数量

		playerZ = PlayerController.Instance.transform.position.z;
        #region 道具添加
        itemCount = itemInfoList.Count;
        for (int i = 0; i < itemCount; i++)
        {
            ItemContentStru itemData = itemInfoList[i];
            // Entries are taken from the front while they lie less than spawnDis ahead of the
            // player. The first entry beyond that ends the loop, which relies on ascending z
            // order. For example, a player at z 100 with spawnDis 150 spawns entries with z under
            // 250.
            if (itemData.position.z - playerZ < spawnDis)
            {
                itemCreateIndex++;
				// A prefab name the pool does not yet hold counts as one resource load toward
				// loadResCountLimit.
				if (!itemPool.prefabs.ContainsKey(itemData.prefabName))
				{
					loadResCount++;
				}
                itemTran = itemPool.Spawn(itemData.prefabName);
                itemTran.parent = itemPool.transform;
				itemTran.localPosition = itemData.position;
				itemTran.localEulerAngles = itemData.eulerAngles;
				itemTran.localScale = itemData.scale;
				itemTran.gameObject.SetActive(true);
				//其他信息
				ItemOtherInfo.Instance.SetOtherInfoOfTrans(itemTran, itemData.otherInfo);
				//获取脚本组件
				itemBase = itemTran.GetComponent<ItemBase>();
                //获取道具数据
                itemBase.InitData(int.Parse(itemData.itemId));
				//如果是金币
				if (itemBase.id == (int)ItemType.Coin)
				{
					(itemBase as CoinProp).SetEulerAngles(CreateSectionManager.Instance.GetCoinEulerAngles());
				}
                CreateSectionManager.Instance.AddItem(itemBase);
                // Once isEndFlyTime is set, spawned items are hidden unless their id is in
                // ignoreIdList. Otherwise, id "6" items are treated as groups, and the coroutine
                // spawns their children.
                if (CreateSectionManager.Instance.isEndFlyTime)
                {
                    if (!SectionSettingData.Instance.ignoreIdList.Contains(int.Parse(itemData.itemId)))
                    {
                        itemTran.gameObject.SetActive(false);
                    }
                }
                else if (itemData.itemId == "6")
                {
                    StartCoroutine(IECreateGroupPrefab(itemBase as GroupBase));
                }
            }
            else
            {
                break;
            }
			if (loadResCount >= this.loadResCountLimit)
			{
				break;
			}
        }
        // The spawned entries are the leading ones. Removing index 0 itemCreateIndex times drops
        // exactly those entries and leaves the counter at 0.
        while (itemCreateIndex > 0)
        {
            itemCreateIndex--;
            itemInfoList.RemoveAt(0);
        }
        #endregion


        #region 赛道生成
        roadCount = roadInfoList.Count;
        // At most one road piece is spawned per pass. Entries out of range are skipped, and the
        // loop breaks after the first entry in range.
        for (int i = 0; i < roadCount; i++)
        {
            ItemContentStru itemData = roadInfoList[i];
            //赛道加载
            if (itemData.position.z - playerZ < roadSpawnDis)
            {
                //生成赛道
                roadTran = roadPool.Spawn(itemData.prefabName);
				roadBase = roadTran.GetComponent<RoadBase>();
				roadTran.parent = roadPool.transform;
                roadTran.position = itemData.position;
                roadTran.eulerAngles = itemData.eulerAngles;
                roadTran.localScale = itemData.scale;
                roadTran.gameObject.SetActive(true);
				// roadIndex is a running number shared across sections and is incremented after
				// each road.
				roadBase.Init(CreateSectionManager.Instance.roadIndex, this.sectionId);
				CreateSectionManager.Instance.roadIndex++;
	
				//其他信息
				ItemOtherInfo.Instance.SetOtherInfoWithEnvironment(roadTran, itemData.otherInfo);
				//添加到路段管理器
				CreateSectionManager.Instance.AddRoad(roadBase);
				//如果是最后一条路，则开启下一节生成
				if (roadCount == 1)
				{
					CreateSectionManager.Instance.CreateNextSection(roadBase.endPointTran.position);
				}
                roadInfoList.RemoveAt(0);
                break;
            }
        }
        #endregion

        //把当前单元移除管理器
        if (itemCount == 0 && roadCount == 0)
        {
            Recycle();
        }
    }

	/// <summary>
	/// Spawns a group's children one per frame, parented to the group so their positions are local
	/// to it. Parsed group data is cached per groupId and cloned for each use.
	/// </summary>
	private IEnumerator IECreateGroupPrefab(GroupBase groupBase)
    {
        int groupId = groupBase.groupId;
        if (!groupCacheTable.Contains(groupId))
        {
            string Content = SingletonBase<GroupData>.Instance.GetContent(groupId);
            groupCacheTable.Add(groupId, ExplainContentStr(Content));
        }

        List<ItemContentStru> infoList = groupCacheTable[groupId] as List<ItemContentStru>;
        List<ItemContentStru> groupList = CloneItemList(infoList);
        for (int i = 0; i < groupList.Count; i++)
        {
            ItemContentStru itemData = groupList[i];
            itemTran = itemPool.Spawn(itemData.prefabName);
            itemTran.parent = groupBase.transform;
            itemTran.localPosition = itemData.position;
            itemTran.localEulerAngles = itemData.eulerAngles;
            itemTran.localScale = itemData.scale;
			itemTran.gameObject.SetActive(true);
			//其他信息
			ItemOtherInfo.Instance.SetOtherInfoOfTrans(itemTran, itemData.otherInfo);
			//获取脚本组件
			itemBase = itemTran.GetComponent<ItemBase>();
            //获取道具数据
            itemBase.InitData(int.Parse(itemData.itemId));
			if (itemBase.id == (int)ItemType.Coin)
			{
				(itemBase as CoinProp).SetEulerAngles(groupBase.GetCoinEulerAngles());
			}
            // Children are flagged as moving when the group has a positive moveSpeed.
            itemBase.isMoving = groupBase.moveSpeed > 0;
            groupBase.itemList.Add(itemBase);

            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// 销毁自己
    /// </summary>
    public void Recycle()
    {
        // The section deregisters from the manager before its GameObject is destroyed.
        CreateSectionManager.Instance.RemoveSection(this);
        Destroy(gameObject);
    }

	#region Generator Actions 生成执行体

	/// <summary>
	/// 根据物件数据ID生成物件组@单元数据ID生成物件组
	/// </summary>
	/// <returns>物件组.</returns>
	/// <param name="ID">道具组基础信息表对应的数据ID</param>
	private Transform GenerateItemGroupByID(string ID)
	{
		// Returns an empty GameObject named after the id, which GenerateSectionByID parents and
		// positions. The group's records replace the contents of itemInfoList.
		GameObject obj = new GameObject();
		obj.name = "ItemGruopGO:" + ID;
		int id = int.Parse(ID);

        if (!itemCacheTable.Contains(id))
        {
            string Content = SingletonBase<ItemGroupData>.Instance.GetContent(id);
            itemCacheTable.Add(id, ExplainContentStr(Content));
        }

		List<ItemContentStru> infoList = itemCacheTable[id] as List<ItemContentStru>;
		itemInfoList = CloneItemList(infoList);
		return obj.transform;
	}

	/// <summary>
	/// 根据道路数据ID生成道路组物件
	/// </summary>
	/// <returns>道路数据</returns>
	/// <param name="ID">道具组基础信息表对应的数据ID</param>
	private Transform GenerateRoadGroupObjectByID(string ID)
	{
		// Same pattern as the item group, but the records replace roadInfoList.
		GameObject obj = new GameObject();
		obj.name = "RoadGroup:" + ID;
		int id = int.Parse(ID);
		//缓存数据
		if (!roadCacheTable.Contains(id))
		{
			string Content = SingletonBase<RoadGroupData>.Instance.GetContent(id);
			roadCacheTable.Add(id, ExplainContentStr(Content));
		}
		//克隆数据
		List<ItemContentStru> infoList = roadCacheTable[id] as List<ItemContentStru>;
		roadInfoList = CloneItemList(infoList);
		return obj.transform;
	}

	/// <summary>
	/// 根据单元数据ID生成单元数据
	/// </summary>
	private void GenerateSectionByID()
	{
		GameObject go = gameObject;
		go.name = "Section:" + sectionId; //区分单元
		List<ItemContentStru> sectionInfoList;
		// On a cache hit, the stored list is copied at list level only; its entries are read here,
		// not changed.
		if (sectionCacheTable.Contains(id))
		{
			List<ItemContentStru> listTemp = (List<ItemContentStru>)sectionCacheTable[id];
			sectionInfoList = new List<ItemContentStru>(listTemp);
		}
		else
		{
			string content = SingletonBase<SectionData>.Instance.GetContent(id);
			sectionInfoList = ExplainContentStr(content);
			sectionCacheTable.Add(id, sectionInfoList);
		}
		for (int i = 0; i < sectionInfoList.Count; i++)
		{
			ItemContentStru itemData = sectionInfoList[i];
			// Entries name their group as "Kind:Id". ItemGroupGO and RoadGroup are the kinds
			// handled; any other kind logs an error and stops the loop, leaving later entries
			// unbuilt.
			string[] nameList = itemData.prefabName.Split(':');
			Transform tran = null;
			if (nameList[0] == "ItemGroupGO")
			{
				tran = GenerateItemGroupByID(nameList[1]);
			}
			else if (nameList[0] == "RoadGroup")
			{
				tran = GenerateRoadGroupObjectByID(nameList[1]);
			}
			else
			{
				Debug.LogError("error Data");
				return;
			}
			tran.parent = go.transform;
			tran.localPosition = itemData.position;
			tran.localEulerAngles = itemData.eulerAngles;
		}
	}

	/// <summary>
	/// 克隆List
	/// </summary>
	/// <returns>返回克隆出来的List.</returns>
	/// <param name="list">需要克隆的List</param>
	public static List<ItemContentStru> CloneItemList(List<ItemContentStru> list)
	{
		// Copies each record into a new ItemContentStru, so later position changes do not reach
		// the cached originals. The Vector3 fields copy by value, while the strings and parent are
		// shared.
		List<ItemContentStru> newItemList = new List<ItemContentStru>();
		for (int i = 0; i < list.Count; i++)
		{
			ItemContentStru itemData = new ItemContentStru();

			itemData.itemId = list[i].itemId;
			itemData.prefabName = list[i].prefabName;
			itemData.position = list[i].position;
			itemData.eulerAngles = list[i].eulerAngles;
			itemData.scale = list[i].scale;
			itemData.otherInfo = list[i].otherInfo;
			itemData.parent = list[i].parent;
			newItemList.Add(itemData);
		}
		return newItemList;
	}
	#endregion

	#region 数据文本格式转换

	/// <summary>
    /// 把数据字符串转成 物件数据列表 item^prefabName^pos^eulerAngles|item^prefabName^pos^eulerAngles
    /// </summary>
	public static List<ItemContentStru> ExplainContentStr(string strContent)
	{
		List<ItemContentStru> itemList = new List<ItemContentStru>();
		// Records are separated by |, fields by ^, and vector components by *. The fields are id,
		// prefab name, position, rotation, scale and an optional sixth extra-info field; fewer
		// than five fields throw. Empty position or rotation becomes zero, and empty scale becomes
		// one. Numbers parse with the invariant culture, so "1.5" reads the same in any locale.
		// For example, "3^Box^0*0*12^^^" gives id 3, prefab Box, position (0,0,12), zero rotation,
		// unit scale and empty extra info.
		string[] contents = strContent.Split('|');
		for (int i = 0; i < contents.Length; i++)
		{
			string[] itemStr = contents[i].Split('^');
			ItemContentStru itemData = new ItemContentStru();
			itemData.itemId = itemStr[0];
			itemData.prefabName = itemStr[1];

			//坐标生成
			if (string.IsNullOrEmpty(itemStr[2]))
			{
				itemData.position = Vector3.zero;
			}
			else
			{
				string[] position = itemStr[2].Split('*');
				itemData.position = new Vector3(float.Parse(position[0], CultureInfo.InvariantCulture), float.Parse(position[1], CultureInfo.InvariantCulture), float.Parse(position[2], CultureInfo.InvariantCulture));
			}
			//角度生成
			if (string.IsNullOrEmpty(itemStr[3]))
			{
				itemData.eulerAngles = Vector3.zero;
			}
			else
			{
				string[] euler = itemStr[3].Split('*');
				itemData.eulerAngles = new Vector3(float.Parse(euler[0], CultureInfo.InvariantCulture), float.Parse(euler[1], CultureInfo.InvariantCulture), float.Parse(euler[2], CultureInfo.InvariantCulture));
			}
			//缩放值
			if (string.IsNullOrEmpty(itemStr[4]))
			{
				itemData.scale = Vector3.one;
			}
			else
			{
				string[] scale = itemStr[4].Split('*');
				itemData.scale = new Vector3(float.Parse(scale[0], CultureInfo.InvariantCulture), float.Parse(scale[1], CultureInfo.InvariantCulture), float.Parse(scale[2], CultureInfo.InvariantCulture));
			}

			//额外信息
			if (itemStr.Length >= 6)
			{
				itemData.otherInfo = itemStr[5];
			}
			else
			{
				itemData.otherInfo = string.Empty;
			}

			itemData.parent = null;
			itemList.Add(itemData);
		}
		return itemList;
	}
	#endregion

	#region 快速排序

	/// <summary>
    /// 道具距离坐标应该用绝对坐标
	/// </summary>
	public void QuickSortItem()
	{
		int listCount = itemInfoList.Count;
		for (int i = 0; i < listCount; i++)
		{
			// += on position changes the list element itself, because ItemContentStru is a class.
			itemInfoList[i].position += transform.position;
		}

		listCount = roadInfoList.Count;
		for (int i = 0; i < listCount; i++)
		{
			roadInfoList[i].position += transform.position;
		}
	}

	/// <summary>
	/// 快速排序算法排序物件数据
	/// </summary>
	/// <param name="unsort">未排序的数据</param>
	/// <param name="left">左索引位置</param>
	/// <param name="right">右索引位置</param>
	public static void QuickSort(List<ItemContentStru> unsort, int left, int right)
	{
		if (left < right)
		{
			int splitNum = GetSplitNum(unsort, left, right);
			QuickSort(unsort, left, splitNum - 1);
			QuickSort(unsort, splitNum + 1, right);
		}
	}

	/// <summary>
	/// 获取排序时分割的位置
	/// </summary>
	/// <param name="unsort">排序队列</param>
	/// <param name="left">左侧排序位置记录</param>
	/// <param name="right">右侧排序位置记录</param>
	public static int GetSplitNum(List<ItemContentStru> unsort, int left, int right)
	{
		// Partition step with the left entry's z as pivot. The right scan moves smaller entries
		// into the hole on the left, and the left scan moves larger ones to the right. The pivot
		// lands in the final hole, whose index is returned. For example, z 5, 9, 2 becomes 2, 5, 9
		// with split index 1.
		ItemContentStru tempItem = unsort[left];
		float splitNum = unsort[left].position.z; //获取分割的位置     
		while (left < right)
		{
			while (left < right && splitNum <= unsort[right].position.z)
			{ //往左扫描，比分割点小的放到左边     
				right--;
			}
			unsort[left] = unsort[right];
			while (left < right && splitNum >= unsort[left].position.z)
			{ //往右扫描，比分割点大的放到右边     
				left++;
			}
			unsort[right] = unsort[left];
		}
		unsort[left] = tempItem;
		return left;
	}

	#endregion
}

//单元生成数据结构
public class ItemContentStru
{
    /// <summary> 道具id </summary>
	public string itemId;

	/// <summary> 道具预设物件名 </summary>
	public string prefabName;

	/// <summary> 道具坐标 </summary>
	public Vector3 position;

	/// <summary> 道具角度 </summary>
	public Vector3 eulerAngles;

	/// <summary> 道具缩放 </summary>
	public Vector3 scale;

	/// <summary> 其他信息 </summary>
	public string otherInfo;

	/// <summary> 父对象 </summary>
	public Transform parent;
}
