/*
 * Exposes the pay configuration, set up in the constructor from the data chosen by the player's
 * pay version type, as typed getters. Top-level keys hold shared settings. Text, labels and colors
 * sit under a pay-type key, and GetButtonText and GetContent can change their output based on the
 * free-get build setting or PlayerData state.
 */
using UnityEngine;

public class PayJsonData : IJsonData<PayJsonData>
{
    public PayJsonData()
    {
        InitData(SingletonBase<PlayerData>.Instance.GetPayVersionType(), true, true);
    }

    public string GetVersion()
    {
        return GetProperty("Version").ToString();
    }

    public string GetVersionNo()
    {
        return GetProperty("VersionNo").ToString();
    }

    public bool GetShopSecondSureState()
    {
        return bool.Parse(GetProperty("Shop", "SecondSureState").ToString());
    }

    public string GetCloseBtnImageName()
    {
        return GetProperty("CloseBtnImage").ToString();
    }

    public string GetTitle(string payType)
    {
        return GetProperty(payType, "Title").ToString();
    }

    public string GetHint1(string payType)
    {
        return GetProperty(payType, "Hint1").ToString();
    }
    public string GetHint2(string payType)
    {
        return GetProperty(payType, "Hint2").ToString();
    }

    public string GetButtonText(string payType)
    {
        //免费模式下
        if (BuildSetting.Instance.freeGet)
        {
            // In free mode the configured label is reused with "￥元购买" swapped for "免费领取"; a label
            // without that exact substring comes back unchanged.
            return GetProperty(payType, "ButtonText").ToString().Replace("￥元购买", "免费领取");
        }
        else
        {
            return GetProperty(payType, "ButtonText").ToString();
        }
    }

    public string GetContent(string payType)
    {
        // Only ChangXiangGift is overridden, and only while PlayerData reports its cost state as
        // true; it then returns the cost-tiered string instead of the configured Content.
        if (payType.CompareTo("ChangXiangGift") == 0 && SingletonBase<PlayerData>.Instance.GetChangXiangGiftCostState())
        {
            return GetChangXiangGitContent();
        }
        else
        {
            return GetProperty(payType, "Content").ToString();
        }
    }


    //解析颜色 |255|255|255|255
    public Color GetHint1Color(string payType)
    {
        string colorStr = GetProperty(payType, "Hint1Color").ToString();
        // Needs at least four numbers on a 0–255 scale, each divided by 255, so 255|128|0|255
        // becomes (1, 0.502, 0, 1).
        float[] rgbs = ConvertTool.StringToAnyTypeArray<float>(colorStr, '|');
        return new Color(rgbs[0] / 255, rgbs[1] / 255, rgbs[2] / 255, rgbs[3] / 255);
    }

    //解析颜色 |255|255|255|255

    public Color GetHint1OutlineColor(string payType)
    {
        string colorStr = GetProperty(payType, "Hint1OutlineColor").ToString();
        float[] rgbs = ConvertTool.StringToAnyTypeArray<float>(colorStr, '|');
        return new Color(rgbs[0] / 255, rgbs[1] / 255, rgbs[2] / 255, rgbs[3] / 255);
    }

    //畅享礼包后台配置错分档都弄成一样的额度
    public string GetChangXiangGitContent()
    {
        // Tiers include their upper bound: a cost of 8 falls in 6–10 and returns "1*8000|2*50".
        // Anything above 20, and also zero or a negative cost, falls through to the last tier.
        int chargeAmount = SingletonBase<PlayerData>.Instance.GetChangXiangGiftCost();
        if (chargeAmount > 0 && chargeAmount <= 5)
        {
            return "1*4000|2*20";
        }
        else if (chargeAmount > 5 && chargeAmount <= 10)
        {
            return "1*8000|2*50";
        }
        else if (chargeAmount > 10 && chargeAmount <= 20)
        {
            return "1*15000|2*100";
        }
        else
        {
            return "1*20000|2*150";
        }
    }
}
