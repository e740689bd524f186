/*
 * Item that owns a list of child items, updates each of them every frame, and moves itself
 * backward along z when moveSpeed is nonzero.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroupBase : ItemBase
{
    public int groupId;
    public float moveSpeed = 0f;

    public List<ItemBase> itemList = new List<ItemBase>();
    private int itemCount;

    public override void InitData(int id)
    {
        base.InitData(id);
        // The list is emptied here, so children must be added after InitData runs.
        this.itemList.Clear();
    }

    private float coinEulerAngles = 0f;
    public override void OnUpdate(float deltaTime)
    {
        this.itemCount = this.itemList.Count;
        for (int i=0;i<itemList.Count;i++)
        {
            this.itemList[i].OnUpdate(deltaTime);
        }
        
        if (this.moveSpeed == 0)
        {
            return;
        }
        base.transform.Translate(Vector3.back * this.moveSpeed * deltaTime);
    }

    public float GetCoinEulerAngles() {
        // Returns the current angle mod 360, then advances it by coinDeltaAngle. With a step of
        // 30, successive calls yield 0, 30, 60 and so on.
        float overFlowValue = coinEulerAngles % 360;
        coinEulerAngles += SectionSettingData.Instance.coinDeltaAngle;
        return overFlowValue;
    }
}
