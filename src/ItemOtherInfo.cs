using System;
using System.Reflection;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// Applies the sixth field of a level content entry ("other info") to what was just spawned.
/// </summary>
public class ItemOtherInfo : SingletonBase<ItemOtherInfo>
{
    /// <summary>
    /// For an item the info sets public fields of its ItemBase script, written as name=value pairs
    /// joined by '&amp;', for example "groupId=3&amp;moveSpeed=5". It runs before InitData, so the
    /// script sees the values there. An empty info changes nothing.
    /// </summary>
    public void SetOtherInfoOfTrans(Transform tran, string otherInfo)
    {
        if (string.IsNullOrEmpty(otherInfo))
        {
            return;
        }
        ItemBase itemBase = tran.GetComponent<ItemBase>();
        if (itemBase == null)
        {
            return;
        }
        string[] infos = otherInfo.Split('&');
        for (int i = 0; i < infos.Length; i++)
        {
            string[] pair = infos[i].Split('=');
            FieldInfo field = pair.Length == 2 ? itemBase.GetType().GetField(pair[0].Trim(), BindingFlags.Public | BindingFlags.Instance) : null;
            if (field == null)
            {
                Debug.LogError(tran.name + " other info error: " + infos[i]);
                continue;
            }
            field.SetValue(itemBase, Convert.ChangeType(pair[1].Trim(), field.FieldType));
        }
    }

    /// <summary>
    /// For a road the info names the environment prefab, taken from the road pool and put under
    /// the road's EnvironmentGroup; RecycleRoad gives it back to the pool. An empty info adds none.
    /// </summary>
    public void SetOtherInfoWithEnvironment(Transform roadTran, string otherInfo)
    {
        if (string.IsNullOrEmpty(otherInfo))
        {
            return;
        }
        Transform environmentGroup = roadTran.Find("EnvironmentGroup");
        Transform environmentTran = PoolManager.Pools["RoadPool"].Spawn(otherInfo, environmentGroup);
        environmentTran.localPosition = Vector3.zero;
        environmentTran.localEulerAngles = Vector3.zero;
        environmentTran.localScale = Vector3.one;
        environmentTran.gameObject.SetActive(true);
    }
}
