/*
 * Toggles a child named UnSelect as a mask; the child is found once in Awake and must exist for
 * SetMask.
 */
using UnityEngine;

public class ItemState : MonoBehaviour
{
    private GameObject unSelectMask;

    private void Awake()
    {
        unSelectMask = transform.Find("UnSelect").gameObject;
    }

    /// <summary>
    /// 设置遮罩状态
    /// </summary>
    /// <param name="isMask"></param>
    public void SetMask(bool isMask)
    {
        unSelectMask.SetActive(isMask);
    }
}
