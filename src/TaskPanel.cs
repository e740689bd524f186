 /*
  * Shows the daily task screen: the current task's icon and description, one item per slot of the
  * three-task set, the progress count and the super-reward chest. ShowPanel picks the running or
  * the finished view from the saved all-finished flag and sizes the particle effects for the
  * screen shape. A reroll spends keys through TaskManager and then redraws the current task; with
  * too few keys the player is sent to an ad offer or a purchase gift instead. The chest can be
  * claimed once per finished set, guarded by isGetSupperReward and the saved claim flag.
  */
 using UnityEngine;
using UnityEngine.UI;

public class TaskPanel : PanelBase
{
    public GameObject taskProgressObj;
    public GameObject rightObj;
    public GameObject refrashBtnObj;
    public GameObject supperRewardRightObj;
    public Image taskIcon;
    public Text taskDec;
    public Text taskProgress;
    public Text superRewardText;
    public TaskItem[] taskItemArray;

    public ParticleSystem taskTipPs;
    public ParticleSystem supperRewardPs01;
    public ParticleSystem supperRewardPs02;
    
    /// <summary>
    /// True while a finished set's chest is waiting to be claimed; FinishState sets it and a claim
    /// clears it.
    /// </summary>
    private bool isGetSupperReward;
    /// <summary>
    /// Key price of one reroll.
    /// </summary>
    public int refrashCost = 5;

    public override void InitPanel()
    {
        base.InitPanel();
    }

    private void RunningState()
    {
        taskProgressObj.SetActive(true);
        rightObj.SetActive(false);
        refrashBtnObj.SetActive(true);

        var list = SingletonBase<PlayerData>.Instance.GetCurrentTaskIds();
        var index = SingletonBase<PlayerData>.Instance.GetCurrentTaskIdsIndex();
        // Items before the current index show as done and the rest as pending; the loop indexes
        // the saved id list by item position, so that list must be at least as long as the array.
        for (int i = 0; i < taskItemArray.Length; i++)
        {
            if (i < index)
                taskItemArray[i].Init(list[i], i, true);
            else
                taskItemArray[i].Init(list[i], i, false);
        }

        taskTipPs.gameObject.SetActive(true);
        // The tip effect marks the current slot by copying that item's local position.
        taskTipPs.transform.localPosition = taskItemArray[index].transform.localPosition;
        supperRewardPs02.gameObject.SetActive(false);
        // Shown as progress/target, for example 40/300.
        taskProgress.text = SingletonBase<PlayerData>.Instance.GetCurrentTaskCompleteCount() + "/" +
                            SingletonBase<PlayerData>.Instance.GetCurrentTaskTargetCount();

        superRewardText.text = "超级奖励";
        supperRewardRightObj.SetActive(false);
    }

    private void FinishState()
    {
        taskProgressObj.SetActive(false);
        rightObj.SetActive(true);
        refrashBtnObj.SetActive(false);
        var list = SingletonBase<PlayerData>.Instance.GetCurrentTaskIds();
        for (int i = 0; i < taskItemArray.Length; i++)
        {
            taskItemArray[i].Init(list[i], i, true);
        }

        taskTipPs.gameObject.SetActive(false);

        // The finished-view chest effect is scaled down to 0.8 on long screens.
        supperRewardPs02.gameObject.SetActive(true);

        if (Util.GetIsLongScreen())
            supperRewardPs02.transform.GetChild(0).localScale = Vector3.one * 0.8f;
        else
            supperRewardPs02.transform.GetChild(0).localScale = Vector3.one;

        superRewardText.text = "获取奖励";

        // The chest is claimable only while the saved claim flag is unset; otherwise the claimed
        // mark is shown.
        if (!SingletonBase<PlayerData>.Instance.GetIsGetedSupperReward())
        {
            isGetSupperReward = true;
            supperRewardRightObj.SetActive(false);
        }
        else
        {
            isGetSupperReward = false;
            supperRewardRightObj.SetActive(true);
        }
    }

    private void RefrashCurrentTask()
    {
        taskIcon.sprite =
            SpriteManager.Instance.GetSpriteByName(
                SingletonBase<TaskData>.Instance.GetTaskIcon(TaskManager.Instance.CurrentTaskId));
        var str = SingletonBase<TaskData>.Instance.GetDesc(TaskManager.Instance.CurrentTaskId);
        var targetCountStr = SingletonBase<PlayerData>.Instance.GetCurrentTaskTargetCount().ToString();
        // Description rows store line breaks as a literal backslash-n, which becomes a real
        // newline here. Each capital X is replaced with the saved target count, so with a target
        // of 300 the number appears where X stood.
        str = str.Replace("\\n", "\n");
        str = str.Replace("X", targetCountStr);
        taskDec.text = str;

        // A reroll is offered only in the running view, so that view is redrawn.
        RunningState();
    }


    public override void ShowPanel()
    {
        base.ShowPanel();
        taskIcon.sprite =
            SpriteManager.Instance.GetSpriteByName(
                SingletonBase<TaskData>.Instance.GetTaskIcon(TaskManager.Instance.CurrentTaskId));
        // Same description build as RefrashCurrentTask, done before the view is picked.
        var str = SingletonBase<TaskData>.Instance.GetDesc(TaskManager.Instance.CurrentTaskId);
        var targetCountStr = SingletonBase<PlayerData>.Instance.GetCurrentTaskTargetCount().ToString();
        str = str.Replace("\\n", "\n");
        str = str.Replace("X", targetCountStr);
        taskDec.text = str;
        var state = SingletonBase<PlayerData>.Instance.GetAllTaskFinishState();
        if (state)
        {
            FinishState();
        }
        else
        {
            RunningState();
        }

        supperRewardPs01.gameObject.SetActive(true);

        if (Util.GetIsLongScreen())
        {
            supperRewardPs01.transform.GetChild(0).localScale = Vector3.one * 0.8f;
            taskTipPs.transform.localScale = Vector3.one * 0.8f;
        }
        else
        {
            supperRewardPs01.transform.GetChild(0).localScale = Vector3.one;
            taskTipPs.transform.localScale = Vector3.one;
        }

        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Ui_Mission,
            new[] {
                "Level",
                SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString()
            });

        ADInterface.Instance.SendPointType(ADPointType.DailyTaskStart);
    }

    public override void HidePanel()
    {
        // All three effects are switched off here; ShowPanel and the two state views switch back
        // on the ones they need.
        base.HidePanel();
        taskTipPs.gameObject.SetActive(false);
        supperRewardPs02.gameObject.SetActive(false);
        supperRewardPs01.gameObject.SetActive(false);
        ADInterface.Instance.SendPointType(ADPointType.DailyTaskEnd);
    }

    public override void Back()
    {
        base.Back();
        CloseOnClick();
    }

    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.TaskPanel);
    }


    public void RefrashTaskOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        // Fallbacks in order: pay with keys when enough are held; otherwise offer the key ad
        // screen while fewer than 10 key ads have been watched and the ad switch is on; otherwise
        // show the key purchase gift.
        if (SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Key) >= refrashCost)
        {
            SingletonBase<PlayerData>.Instance.ReducePropNum(PropType.Key, refrashCost);
            // TaskManager picks and saves the new task first, so the redraw reads the updated id
            // and target.
            TaskManager.Instance.RefrashCurrentTask();
            RefrashCurrentTask();
        }
        else if (SingletonBase<PlayerData>.Instance.GetWatchAdCount(PropType.Key) < 10 &&
                 AdvertisementControl.Instance.GetSwitch(AdvertisementData.SwitchType.getKey))
        {
            PropNotEnoughPanel.Instance.InitData(PropType.Key);
            UIManager.Instance.ShowPanel(PanelType.PropNotEnoughPanel);
        }
        else
        {
            SingletonBase<PropNotEnoughGift>.Instance.ShowGift(PayType.ThreeHundredTwentyFiveKey, null);
        }
    }


    public void SuperRewardOnClick()
    {
        // The in-memory flag blocks a second claim while the panel is open, and the saved flag set
        // below keeps the chest claimed on later openings.
        if (isGetSupperReward)
        {
            AudioManager.Instance.PlaySound(SoundName.ButtonClick);
            isGetSupperReward = false;
            supperRewardRightObj.SetActive(true);
            SingletonBase<PlayerData>.Instance.SetIsGetedSupperReward(true);

            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Mission_ChestPower,
                new[]
                {
                    "CurrentDay",
                    SingletonBase<PlayerData>.Instance.GetContinuousSignDays().ToString()
                });

            UIManager.Instance.ShowPanel(PanelType.TreasureWinningPanel);
            TreasureWinningPanel.Instance.OpenNormalTreasure(false);
        }
    }
}
