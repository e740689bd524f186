using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One of the four chest slots of the main screen. It shows its slot's state, counts the unlock
/// time down and turns the chest to Get when it runs out; a click opens the chest's probability
/// panel.
/// </summary>
public class MainTreasureItem : MonoBehaviour
{
    public Image treasureImg;
    public GameObject buyGo;
    public GameObject lockGo;
    public GameObject remainingTimeGo;
    public Text timeTxt;
    public GameObject getGo;

    [NonSerialized]
    public MainTreasureItemData data;
    private MainTreasureState shownState;

    public void Init(MainTreasureItemData data)
    {
        this.data = data;
        Refresh();
    }

    private void Refresh()
    {
        shownState = data.state;
        bool hasTreasure = data.state != MainTreasureState.None && data.state != MainTreasureState.Buy;
        treasureImg.gameObject.SetActive(hasTreasure);
        if (hasTreasure)
        {
            treasureImg.sprite = SpriteManager.Instance.GetSpriteByName(data.itemId == 7 ? MainTresaure.engryTreasureImgName : MainTresaure.normalTreasureImgName);
        }
        buyGo.SetActive(data.state == MainTreasureState.Buy);
        lockGo.SetActive(data.state == MainTreasureState.Open);
        remainingTimeGo.SetActive(data.state == MainTreasureState.RemianingTimeBuy);
        getGo.SetActive(data.state == MainTreasureState.Get);
    }

    /// <summary>
    /// The remaining time comes from the stored start time, as in MainTreasureProbabilityPanel, so
    /// time spent away counts. The panel changes the same data, so a state it sets shows here too.
    /// </summary>
    private void Update()
    {
        if (data == null)
        {
            return;
        }
        if (data.state == MainTreasureState.RemianingTimeBuy && !string.IsNullOrEmpty(data.openTimeStr))
        {
            int totalTime = data.itemId == 7 ? MainTresaure.engryTreasureRemainingTime : MainTresaure.normalTreasureRemainingTime;
            int time = (int)(totalTime - (DateTime.Now - DateTime.Parse(data.openTimeStr, CultureInfo.InvariantCulture)).TotalSeconds);
            if (time > 0)
            {
                timeTxt.text = string.Format("{0:D2}:{1:D2}:{2:D2}", time / 3600, time % 3600 / 60, time % 60);
            }
            else
            {
                data.state = MainTreasureState.Get;
                data.openTimeStr = string.Empty;
                MainTresaure.Instance.SaveData();
                SingletonBase<PlayerData>.Instance.SaveData();
            }
        }
        if (shownState != data.state)
        {
            Refresh();
        }
    }

    public void OnTreasureClick()
    {
        if (data.state == MainTreasureState.None)
        {
            return;
        }
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        MainTreasureProbabilityPanel.Instance.InitData(data);
        UIManager.Instance.ShowPanel(PanelType.MainTreasureProbabilityPanel);
    }
}
