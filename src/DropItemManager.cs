/*
 * Picks a random drop from weighted tables and spawns it from the shared item pool. Init must run
 * first: it loads reward and prop ids with their rates, and totals each table's weight as the
 * rates times 100, rounded. GetDropIndex draws an integer and walks the cumulative weights to an
 * index. DropReward and DropProp turn that index into a prefab name, spawn and place the object
 * and initialise its ItemBase. Recycle hands a spawned item back to the same pool.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

public class DropItemManager : SingletonBase<DropItemManager> {

    /// <summary>
    /// Both rewards and props are spawned from this pool, and Recycle returns them to it; it is
    /// assigned in Init.
    /// </summary>
    private SpawnPool itemPool;    
    private List<int> itemIdList = new List<int>();
    private List<float> itemRateList = new List<float>();

    private List<int> propIdList = new List<int>();
    private List<float> propRateList = new List<float>();

    private int dropIndex;
    /// <summary>
    /// Sum of the rounded weights of each table, used as the upper bound of the random draw.
    /// </summary>
    private int itemSumValue;
    private int propSumValue;
    
    public void Init()
    {
        itemPool = PoolManager.Pools["ItemPool"];
        itemIdList.Clear();
        itemRateList.Clear();
        int count = RewardData.Instance.GetDataRow();
        itemSumValue = 0;
        propSumValue = 0;
        // Rows are read from 1 through count inclusive while the lists fill from index 0, so list
        // index i holds row i + 1.
        for (int i = 1; i <= count; i++)
        {
            itemIdList.Add(RewardData.Instance.GetItemId(i));
            float rate = RewardData.Instance.GetItemRate(i);
            itemRateList.Add(rate);
            // Weight is the rate scaled by 100 and rounded; for example, rates 0.25 and 0.75 give
            // weights 25 and 75 and a sum of 100.
            itemSumValue += Mathf.RoundToInt(rate * 100);
        }

        count = RandomPropData.Instance.GetDataRow();
        for (int i = 1; i <= count; i++)
        {
            propIdList.Add(RandomPropData.Instance.GetItemId(i));
            float rate = RandomPropData.Instance.GetItemRate(i);
            propRateList.Add(rate);
            propSumValue += Mathf.RoundToInt(rate * 100);
        }
    }

    private int GetDropIndex(List<int> idList, List<float> rateList, int sumValue)
    {
        if(idList == null || idList.Count == 0)
        {
            return -1;
        }

        if(rateList == null || rateList.Count == 0)
        {
            return -1;
        }
        float total = 0;
        // Range with int arguments excludes its upper end, so the draw lies in 1..sumValue. For
        // example, with rates 0.25 and 0.75 a draw of 30 passes total 25 at index 0 and stops at
        // total 100 at index 1.
        int randomIndex = UnityEngine.Random.Range(1, sumValue + 1);
        for (int i = 0; i < idList.Count; i++)
        {
            // Ids past the end of rateList add no weight, so they are never picked.
            if(i < rateList.Count)
            {
                total += rateList[i] * 100f; 
            }

            if (randomIndex <= total)
            {
                return i;
            }
        }
        // Reached when the draw exceeds every running total; callers treat -1 as no drop.
        return -1;
    }

    public ItemBase DropReward(Vector3 pos, ref int dropIndex, bool isMaxBox = false)
    {
        // The ref parameter hides the dropIndex field, so the chosen index goes back to the caller
        // and the field is not touched here.
        dropIndex = GetDropIndex(itemIdList, itemRateList, itemSumValue);

        if (dropIndex == -1)
        {
            return null;
        }

        // While the normal treasure count sits at its maximum, a draw of index 0 or 6 is thrown
        // away and drawn again.
        while (MainTresaure.Instance.GetTreasureCount() == MainTresaure.maxNormalTreasureCount && (dropIndex == 0 || dropIndex == 6))
        {
            dropIndex = GetDropIndex(itemIdList, itemRateList, itemSumValue);
        }

        //新手引导，首次进入宝箱时掉落第一项
        if (!PlayerData.Instance.GetUIGuideEnterTreasureState() 
                && MainTresaure.Instance.GetTreasureCount() == 0)
        {
            dropIndex = 0;
        }
        
        string prefabName = ItemData.Instance.GetPrefabName(itemIdList[dropIndex]);
        // The instance is parented under the pool's transform, then positioned and activated
        // before its data is set.
        Transform itemTran = itemPool.Spawn(prefabName, itemPool.transform);
        itemTran.position = pos;
        itemTran.gameObject.SetActive(true);
        ItemBase itemBase = itemTran.GetComponent<ItemBase>();
        
        itemBase.InitData(itemIdList[dropIndex]);
        return itemBase; 
    }

    public Transform DropProp(Vector3 pos)
    {
        dropIndex = GetDropIndex(propIdList, propRateList, propSumValue);
        if (dropIndex == -1)
        {
            return null;
        }
        string prefabName = ItemData.Instance.GetPrefabName(propIdList[dropIndex]);
        Transform itemTran = itemPool.Spawn(prefabName, itemPool.transform);
        itemTran.position = pos;
        itemTran.gameObject.SetActive(true);
        ItemBase itemBase = itemTran.GetComponent<ItemBase>();
        itemBase.InitData(propIdList[dropIndex]);
        // Unlike DropReward, this returns the Transform rather than the ItemBase component.
        return itemTran;
    }

    public void Recycle(Transform itemTran)
    {
        // The component's own Recycle runs before the pool takes the instance back.
        itemTran.GetComponent<ItemBase>().Recycle();
        itemPool.Despawn(itemTran);
    }
}
