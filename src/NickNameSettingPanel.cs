/*
 * Lets the player set a ranking nickname. SureOnClick trims the input and checks, in order, that
 * it is non-empty, at most 7 characters, made only of Latin letters, digits or CJK ideographs, and
 * free of words flagged by BleakWordData; the first failed check writes its tip to errorTip. A
 * valid name is posted together with the user id, password, selected avatar model, best score and
 * platform as request headers. A success reply stores the name locally and refreshes the ranking.
 * Back is disabled while the panel is visible, and the panel closes after any server reply.
 */
using BestHTTP;
using MiniJSON;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class NickNameSettingPanel : PanelBase
{
    public Text nickName;       //昵称输入框
    public Text userId;
    public Text errorTip;
    private string nickNameStr;    //包含非法字符的昵称

    public override void InitPanel()
    {
        base.InitPanel();
        // The displayed id is "u" followed by 12 characters of the stored password, starting at
        // index 10.
        userId.text = "u" + SingletonBase<NetworkHelper>.Instance.GetUserPassword().Substring(10, 12);
        errorTip.text = string.Empty;
        errorTip.gameObject.SetActive(true);
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        // Back is blocked while the panel shows and is restored in HidePanel, so the player cannot
        // back out of it.
        UIManager.Instance.isCanBack = false;
    }

    public override void HidePanel()
    {
        base.HidePanel();
        UIManager.Instance.isCanBack = true;
    }

    public void SureOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        errorTip.text = string.Empty;
        nickNameStr = nickName.text;
        nickNameStr = nickNameStr.Trim();

        if (string.IsNullOrEmpty(nickNameStr))
        {
            errorTip.text = "昵称不能为空！";
            return;
        }

        // Length counts UTF-16 chars, so seven Latin letters and seven ideographs both pass;
        // "abcdefgh" (8) fails.
        if (nickNameStr.Length > 7)
        {
            errorTip.text = "亲，昵称太长了！";
            return;
        }

        string pattern = @"^[A-Za-z0-9\u4e00-\u9fbb]+$";
        Regex reg = new Regex(pattern);

        if (!reg.IsMatch(nickNameStr))
        {
            errorTip.text = "昵称包含非法字符！";
            return;
        }

        if (BleakWordData.GetInstance().IsIllegal(nickNameStr))
        {
            errorTip.text = "昵称包含敏感词！";
            return;
        }

        SendCreateRequest();
    }

    //发送更改昵称的请求
    private void SendCreateRequest()
    {
        // With no network a toast is shown and the panel stays open, so the player can retry.
        if (!SingletonBase<NetworkHelper>.Instance.IsNetworkReachabe())
        {
            PlatformSetting.Instance.ShowToast("网络不可用！");
            return;
        }

        // The wait panel is hidden again at the start of OnRequestFinished.
        WaitForPanel.Instance.ShowPanel();

        int selectedModelID = SingletonBase<PlayerData>.Instance.GetSelectedModel();
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("uid", SingletonBase<NetworkHelper>.Instance.GetUserId());
        headers.Add("userpw", SingletonBase<NetworkHelper>.Instance.GetUserPassword());
        headers.Add("avatar", selectedModelID.ToString());
        // OnRequestFinished stores this same field on success, so it must hold the validated name
        // until the reply arrives.
        headers.Add("nickname", nickNameStr);
        headers.Add("score", SingletonBase<PlayerData>.Instance.GetScoreHistoryRecord().ToString());
        headers.Add("platform", SingletonBase<NetworkHelper>.Instance.GetPlatform());
        SingletonBase<NetworkHelper>.Instance.SendRequest(SingletonBase<NetworkHelper>.Instance.CreateUrl, HTTPMethods.Post, OnRequestFinished, headers);
    }

    void OnRequestFinished(HTTPRequest request, HTTPResponse response)
    {
        WaitForPanel.Instance.HidePanel();

        // Any exception while reading the reply, such as a non-JSON body or a missing "result"
        // key, becomes a maintenance toast.
        try
        {
            if (response.StatusCode == 200)
            {
                Dictionary<string, object> data = Json.Deserialize(response.DataAsText) as Dictionary<string, object>;

                // Only a "success" result stores the name; other results still fall through to the
                // close below.
                if (data["result"].ToString().Equals("success"))
                {
                    SingletonBase<PlayerData>.Instance.SetNickName(nickNameStr);
                    //直接刷新
                    RankingPanel.Instance.SendUpdateRequest();
                }
            }
            else
            {
                Debug.Log("Error create user");
            }
        }
        catch (Exception)
        {
            PlatformSetting.Instance.ShowToast("亲，服务器正在维护哦！");
        }

        // Reached on every outcome (success, non-200 status or exception), so the panel closes and
        // the event is sent each time.
        UIManager.Instance.HidePanel(PanelType.NickNameSettingPanel);
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Complete_RankingName, new string[] { "Times", "统计人数" });
    }
}
