/*
 * Passes ad and toast requests from the game to the current Android activity, and keeps two flags
 * that track ad state. SendPointType maps a game ad point to an ad type, applies overrides for the
 * VIVO channel, and hands both names to the activity's ADEvent method. The string setters turn
 * text results into the flags. In free-get mode, the two advertisement outcome methods forward a
 * result to PayBuildPayManage.
 */
using System;
using UnityEngine;
using DG.Tweening;
using PayBuild;

public class ADInterface : MonoSingletonBase<ADInterface> 
{
	bool isAdInit = false;
	
	// 是否有广告可以展示
	bool isAdOpen = false;
	
	static AndroidJavaClass Toast;
	
	public bool IsAdInit
    {
        get { return isAdInit; }
        set { isAdInit = value; }
    }

    /// <summary>
    /// Only the exact text "True" sets the flag. Any other string clears it, and a null result
    /// throws.
    /// </summary>
    public void SetIsAdInit(string result)
    {
        if (result.CompareTo("True") == 0)
        {
            IsAdInit = true;
        }
        else
        {
            IsAdInit = false;
        }
    }

    public bool IsAdOpen
    {
        get { return isAdOpen; }
        set { isAdOpen = value; }
    }

    /// <summary>
    /// Only "Open" sets the flag. Any other text, such as "Close", clears it.
    /// </summary>
    public void SetIsAdOpen(string result)
    {
        if (result.CompareTo("Open") == 0)
        {
            IsAdOpen = true;
            if(IsAdInit == false){
            }
        }
        else
        {
            IsAdOpen = false;
        }
    }

    /// <summary>
    /// The object survives scene loads and gets a fixed name. The open flag starts from current
    /// reachability: "Close" when offline, "Open" otherwise.
    /// </summary>
    public override void Init ()
	{
		DontDestroyOnLoad(this.gameObject);
		this.gameObject.name = "ADInterface";
		
		if(Application.internetReachability == NetworkReachability.NotReachable){
			SetIsAdOpen("Close");
			return;
		}
		SetIsAdOpen("Open");
	}
	
	/// <summary>
	/// Reachability is checked again on each call to refresh IsAdOpen, but that flag does not stop
	/// the event from being sent.
	/// </summary>
	public void SendPointType(ADPointType pointType)
	{
		if(Application.internetReachability == NetworkReachability.NotReachable){
			SetIsAdOpen("Close");
		}else{
			SetIsAdOpen("Open");
		}
		Debug.Log("ADInterface Send AD Point: " + pointType);
		
		// Point values from 59 to 86 inclusive default to a reward video, and any other value
		// becomes Empty. The switch below can override either. For example, a value of 40 with no
		// matching case stays Empty, so the method returns without calling Android.
		ADType adType = ADType.RewardVideoAD;
		
		// 获取插屏类型
		if((int)pointType < 59 || (int)pointType > 86){
			adType = ADType.Empty;
		}
		
		switch(pointType){
			case ADPointType.GiftStart:
			case ADPointType.ContinueFlyStart:
			case ADPointType.AdSkillStart:
			case ADPointType.LastFlyStart:
			case ADPointType.SignDoubleRewardStart:
			case ADPointType.AdvertisementRewardStart:
			case ADPointType.ResurrectStart:
				adType = ADType.NativeStartAD;
				break;
			case ADPointType.GiftEnd:
			case ADPointType.ContinueFlyEnd:
			case ADPointType.AdSkillEnd:
			case ADPointType.LastFlyEnd:
			case ADPointType.SignDoubleRewardEnd:
			case ADPointType.AdvertisementRewardEnd:
			case ADPointType.ResurrectEnd:
				adType = ADType.NativeEndAD;
				break;
			case ADPointType.BuildingStart:
			case ADPointType.TreasureStart:
			case ADPointType.DailyTaskStart:
			case ADPointType.PassGiftStart:
				adType = ADType.SceneVideoAD;
				break;
			case ADPointType.PauseStart:
			case ADPointType.SettingStart:
			case ADPointType.MainStart:
				adType = ADType.CPAD;
				break;
		}

		// On the VIVO channel a scene video point sends nothing, and the listed points switch to
		// CPAD, even ones that were Empty.
		if (BuildSetting.Instance.adChannel == AdChannelsType.VIVO)
		{
			if (adType == ADType.SceneVideoAD)
			{
				return;
			}
			switch (pointType)
			{
				case ADPointType.CheckPoint:
				case ADPointType.UpgradeBuilding:
				case ADPointType.UpgradeCharacter:
				case ADPointType.UpgradeEquipment:
				case ADPointType.SettingStart:
				case ADPointType.PassGiftStart:
				case ADPointType.BuildingStart:
				case ADPointType.TreasureStart:
				case ADPointType.MainStart:
				case ADPointType.PauseStart:
				case ADPointType.CharacterStart:
				case ADPointType.SignStart:
					adType = ADType.CPAD;
					break;
				default:
					break;
			}
		}

		if (adType == ADType.Empty)
		{
			return;
		}

		try
        {   
            // Exceptions, including those raised when not on Android, are only logged.
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			
			jo.Call("ADEvent", adType.ToString(), pointType.ToString());
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
	}
	
	/// <summary>
	/// The title is not used; only the message is shown, as an Android toast.
	/// </summary>
	public void ShowIOSToast(string title, string message)
	{
		ShowToast(message);
		
	}
	
	public void RefreshData()
	{
		
	}

	public static void ShowToast(string info)
    {
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            if (Toast == null)
            {
                Toast = new AndroidJavaClass("android.widget.Toast");
            }
            // Android toasts must be created on the UI thread, so the call is posted through
            // runOnUiThread instead of running on the Unity thread.
            jo.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                Toast.CallStatic<AndroidJavaObject>("makeText", jo, info,
                    Toast.GetStatic<int>("LENGTH_LONG")).Call("show");
            }));


        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    /// <summary>
    /// Outside free-get mode a failed ad is only logged. In that mode the payment manager receives
    /// "Fail", and FinishAdvertisement sends "Success" the same way.
    /// </summary>
    public void FailAdvertisement()
    {
        Debug.Log("FailAdvertisement");
        // 免费送模式
        if (BuildSetting.Instance.freeGet)
        {
            PayBuildPayManage.Instance.CallBack("Fail");
        }
    }

    public void FinishAdvertisement()
    {
        Debug.Log("FinishAdvertisement");
        if (BuildSetting.Instance.freeGet)
        {
            PayBuildPayManage.Instance.CallBack("Success");
        }
    }
}
