/*
 * Spawns floating UI icons as children of this object. ShowTreasureItem keeps a pool of one
 * IconItem, loaded on first use and reused afterwards; it drops the item from 750 to 400, hides
 * its count text, flies it to endPos, then calls the callback and deactivates it. ShowItem and
 * ShowTaskCompleteTip load a new prefab on each call and hand the animation to that item's own
 * PlayAnimEffect.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IconItemShowManager : SingletonMonoBehaviour<IconItemShowManager>
{
    /// <summary>
    /// 动画结束后的回调函数
    /// </summary>
    public delegate void AnimCallBackHander();

    /// <summary>
    /// Holds at most one item, since one is added only while the list is empty, so calls made
    /// during a running animation drive the same object.
    /// </summary>
    List<GameObject> treasureItemList = new List<GameObject>();
    /// <summary>
    /// 奖励动画
    /// </summary>
    /// <param name="endPos">从屏幕上向上飘浮后移动到该位置处回收</param>
    public void ShowTreasureItem(Vector3 endPos, AnimCallBackHander e = null, int itemId = 1)
    {
        GameObject item;
        if (treasureItemList.Count <= 0)
        {
            item = ResourcesLoadManager.Instance.LoadUIItemPrefab("IconItem");
            treasureItemList.Add(item);
        }
        else
        {
            item = treasureItemList[0];
        }
        // Only ids 1 and 7 set a sprite; other ids keep whatever sprite the item last had. The reused
        // item is inactive since its last animation, so the search includes inactive objects.
        if (itemId == 1)
        {
            item.transform.GetComponentInChildren<Image>(true).sprite = SpriteManager.Instance.GetSpriteByName("icon_treasure");
        }
        else if (itemId == 7)
        {
            item.transform.GetComponentInChildren<Image>(true).sprite = SpriteManager.Instance.GetSpriteByName("icon_largetreasure");
        }
        item.SetActive(true);

        Text t_IconCountText = item.transform.GetComponentInChildren<Text>();
        t_IconCountText.transform.localScale = Vector3.one;
        // The label always reads "+1", whatever itemId is.
        t_IconCountText.text = "+" + 1; 


        item.transform.SetParent(this.transform);
        item.transform.localPosition = Vector3.up * 750;
        item.transform.localScale = Vector3.one;

        Sequence seq = DOTween.Sequence();

        // Step 1 takes 0.5 s with an overshooting ease, then shrinks the count text to zero. Step
        // 2 waits 0.3 s and moves to endPos over 0.3 s.
        seq.Append(item.transform.DOLocalMoveY(400, 0.5f).SetEase(Ease.OutBack).OnComplete(()=>
        {
            FirstAnimCallBack(t_IconCountText.transform);
        }));

        seq.Append(item.transform.DOLocalMove(endPos, 0.3f).SetDelay(0.3f).OnComplete(
          () => { CallBack(item, e); }
          ));
        seq.Play();
    }

    void FirstAnimCallBack(Transform trans)
    {
        trans.localScale = Vector3.zero;
    }

    public void ShowItem(string iconName, int count, System.Action e = null)
    {
        // Starts 400 above the centre at zero scale; making it visible is left to
        // IconItem.PlayAnimEffect.
        GameObject go = ResourcesLoadManager.Instance.LoadUIItemPrefab("IconItem");
        go.transform.SetParent(this.transform);
        go.transform.localPosition = Vector3.up * 400f;
        go.transform.localScale = Vector3.zero;
        go.GetComponent<IconItem>().PlayAnimEffect(iconName, count, e);
    }
    public void ShowTaskCompleteTip(System.Action e = null)
    {
        GameObject go = ResourcesLoadManager.Instance.LoadUIItemPrefab("TaskCompleteTipItem");
        // The icon sprite is looked up by the icon name stored for TaskManager's current task id.
        go.transform.Find("Icon").GetComponent<Image>().sprite =   SpriteManager.Instance.GetSpriteByName(SingletonBase<TaskData>.Instance.GetTaskIcon(SingletonBase<TaskManager>.Instance.CurrentTaskId));
        go.transform.SetParent(this.transform);
        go.transform.localPosition = Vector3.up * 400f;
        go.transform.localScale = Vector3.zero;
        go.GetComponent<TaskCompleteTipItem>().PlayAnimEffect(e);
    }
    /// <summary>
    /// The callback runs before the item is deactivated, so it can still read the item's final
    /// state.
    /// </summary>
    void CallBack(GameObject obj, AnimCallBackHander e)
    {
        if (e != null)
        {
            e();
        }
        obj.SetActive(false);
    }
}
