/*
 * Pause screen shown during a run. Opening it pauses the game, clears player input and reports the
 * pause start to the ad interface. It also fills in the current task's icon, description, rewards,
 * and either its progress or a finished mark. Hiding it resumes the game and repeats the input
 * reset, then reports the pause end. The confirm-quit button ends the game and switches to the
 * ending score panel; cancel and back just hide this panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class PausePanel : PanelBase
{
    public GameObject taskDetailObj;//任务详情
    public GameObject quitObj; //确认放弃
    public GameObject rightObj; //完成标记
    public GameObject goSureBtn; //确认放弃按钮
    public GameObject goCancelBtn;//取消放弃按钮
    public Image taskIcon;
    /// <summary>
    /// Indexed in step with rewardTextArray; for tasks with that many rewards it must be at least
    /// as long, or the lookup in SetTaskDetail goes out of range.
    /// </summary>
    public Image[] rewardIconArray;//奖励图标，一共两个
    public Text taskDesc; //任务文字
    public Text taskLeftTimeText;
    public Text taskDetailProgressText;
    public Text[] rewardTextArray; //奖励文字
    private int costKeyCount; //消耗钥匙数量

    public override void InitPanel()
    {
        base.InitPanel();
        // Both buttons share OnClickButton, which tells them apart by the GameObject it receives.
        EventTriggerListener.Get(goSureBtn).onClick = OnClickButton;
        EventTriggerListener.Get(goCancelBtn).onClick = OnClickButton;
    }

    private void SetTaskDetail()
    {
        taskIcon.sprite = SpriteManager.Instance.GetSpriteByName(SingletonBase<TaskData>.Instance.GetTaskIcon(SingletonBase<TaskManager>.Instance.CurrentTaskId));
        string descStr = SingletonBase<TaskData>.Instance.GetDesc(SingletonBase<TaskManager>.Instance.CurrentTaskId);
        string requestCountStr = SingletonBase<PlayerData>.Instance.GetCurrentTaskTargetCount().ToString();
        // Task text stores line breaks as a literal backslash-n and the target as every capital X;
        // "Collect X coins" with target 30 becomes "Collect 30 coins".
        descStr = descStr.Replace("\\n", "\n");
        descStr = descStr.Replace("X", requestCountStr);
        taskDesc.text = descStr;
        //正在进行中的任务
        int[] awardArray = SingletonBase<TaskData>.Instance.GetAwardCount(SingletonBase<TaskManager>.Instance.CurrentTaskId);
        int[] awardTypeArray = SingletonBase<TaskData>.Instance.GetAwardType(SingletonBase<TaskManager>.Instance.CurrentTaskId);
        // awardTypeArray is read with the same index, so it must be at least as long as
        // awardArray.
        int awardCount = awardArray.Length;

        // Slots past the task's reward count hide their parent object; one reward with two slots
        // shows slot 0 and hides slot 1.
        for (int i = 0; i < rewardTextArray.Length; i++)
        {
            if (i < awardCount)
            {
                rewardTextArray[i].text = awardArray[i].ToString();
                rewardIconArray[i].sprite = SpriteManager.Instance.GetSpriteByName(SingletonBase<PropTypeData>.Instance.GetPropIconName(awardTypeArray[i]));
                rewardIconArray[i].transform.parent.gameObject.SetActive(true);
            }
            else
            {
                rewardTextArray[i].transform.parent.gameObject.SetActive(false);
            }
        }

        //is completed
        if (!SingletonBase<PlayerData>.Instance.GetCurrentTaskFinishState())
        {
            rightObj.SetActive(false);
            taskDetailProgressText.gameObject.SetActive(true);
            // Progress reads as completed/target, e.g. "12/30".
            taskDetailProgressText.text = SingletonBase<GameData>.Instance.GetCurrentTaskCompleteCount() + "/" + requestCountStr;
        }
        else
        {
            rightObj.SetActive(true);
            taskDetailProgressText.gameObject.SetActive(false);
        }
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        GameController.Instance.Pause();
        SetTaskDetail();
        PlayerController.Instance.playerInputController.ResetInput();
        MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.PauseStart);
    }

    public override void HidePanel()
    {
        base.HidePanel();
        GameController.Instance.Resume();
        PlayerController.Instance.playerInputController.ResetInput();
        MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.PauseEnd);
    }

    public override void Back()
    {
        base.Back();
        UIManager.Instance.HidePanel(PanelType.PausePanel);
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
    }

    public void OnClickButton(GameObject go)
    {
        if (go == goSureBtn)
        {
            // Quit order: end the game, hide the pause and in-game panels, then show the ending
            // score panel and log the quit with the score multiple.
            GameController.Instance.GameEnd();
            UIManager.Instance.HidePanel(PanelType.PausePanel);
            UIManager.Instance.HidePanel(PanelType.GameUIPanel);
            UIManager.Instance.ShowPanel(PanelType.GameEndingScorePanel);
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_Quit, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString() });
        }
        else if (go == goCancelBtn)
        {
            UIManager.Instance.HidePanel(PanelType.PausePanel);
        }

        // The click sound plays for either button, and for any other object routed here.
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
    }
}
