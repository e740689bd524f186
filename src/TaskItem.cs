/*
 * Fills one task row: the title shows the 1-based position, a completed task shows only its
 * completed object, and an open task lists its reward icons and counts from TaskData.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskItem : MonoBehaviour
{
    /// <summary>
    /// 标题:索引表示
    /// </summary>
    public Text titleText;
    /// <summary>
    /// 未完成的物体
    /// </summary>
    public GameObject normalObj;
    /// <summary>
    /// 已完成的物体
    /// </summary>
    public GameObject completeObj;
    public Text[] textArray;
    public Image[] imageArray;
    /// <summary>
    /// idnex is the 0-based position used for the title, and state true means the task is
    /// completed.
    /// </summary>
    public void Init(int taskId, int idnex,bool state)
    {
        titleText.text = (idnex + 1).ToString();
        if (state)
        {
            normalObj.SetActive(false);
            completeObj.SetActive(true);
        }
        else
        {
            normalObj.SetActive(true);
            completeObj.SetActive(false);
            int[] awardCount = TaskData.Instance.GetAwardCount(taskId);
            int[] awardType = TaskData.Instance.GetAwardType(taskId);
            int awardLenth = awardCount.Length;
            // Loops over imageArray, so textArray must be at least as long. Reward i shows when i
            // is below the award count. awardType is read in parallel, and extra slots have their
            // parent object hidden.
            for (int i = 0; i < imageArray.Length; ++i)
            {
                if (i < awardLenth)
                {
                    textArray[i].transform.parent.gameObject.SetActive(true);
                    textArray[i].text = awardCount[i].ToString();
                    imageArray[i].sprite = SpriteManager.Instance.GetSpriteByName(
                    PropTypeData.Instance.GetPropIconName(awardType[i]));

                }
                else
                {
                    textArray[i].transform.parent.gameObject.SetActive(false);
                }
            }
        }
    }
}
