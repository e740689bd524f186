/*
 * Fills a GiftBase panel for one PayType from PayJsonData: title, hints, hint colors, item icons
 * and counts. It then arranges the panel's buttons for the platform's pay version. The price comes
 * from PayData and replaces the ￥ placeholder in the first hint and in the buy button text. Item
 * lists are parsed into the panel's type and count arrays, which the panel keeps after this
 * returns.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 支付界面配置类 
/// </summary>
public class PayUIConfigurator : SingletonBase<PayUIConfigurator>
{
    /// <summary>
    /// 礼包界面配置
    /// </summary>
    /// <param name="type"></param>
    /// <param name="panel"></param>
    public void PayUIConfig(PayType type, GiftBase panel)
    {
        var cost = PayData.Instance.GetCost(type);
        panel.titleText.text = PayJsonData.Instance.GetTitle(type.ToString());//配置界面标题文字
        panel.hint1Text.text = PayJsonData.Instance.GetHint1(type.ToString());//配置界面提示1文字
        // String.Replace swaps every ￥ in the hint, so a template with two placeholders shows the
        // cost twice.
        panel.hint1Text.text = panel.hint1Text.text.Replace("￥", cost.ToString());//替换金额
        panel.hint2Text.text = PayJsonData.Instance.GetHint2(type.ToString());//配置界面提示2文字
        panel.hint1Text.color = PayJsonData.Instance.GetHint1Color(type.ToString());//配置界面提示1 颜色
        panel.hint1Outline.effectColor = PayJsonData.Instance.GetHint1OutlineColor(type.ToString());//配置界面提示1 轮廓颜色

        var content = PayJsonData.Instance.GetContent(type.ToString());//道具数组
        // Content is expected as type*count pairs joined by |; for 3*5|7*2 this gives types {3,
        // 7}, counts {5, 2} and labels X5 and X2.
        var propArray = ConvertTool.StringToAnyTypeArray<string>(content, '|');//按照 | 转换道具数组

        panel.propCountArray = new int[propArray.Length];//生成数量数组
        panel.propTypeArray = new int[propArray.Length];//生成种类数组

        //遍历道具数组中每个道具
        for (int i = 0; i < propArray.Length; i++)
        {
            // The panel needs at least as many propCountText and propImage slots as there are
            // pairs, and both parts must be integers, or indexing or int.Parse throws.
            string[] tempContArray = ConvertTool.StringToAnyTypeArray<string>(propArray[i], '*');//按照 * 转换道具数组

            panel.propTypeArray[i] = int.Parse(tempContArray[0]);
            panel.propCountArray[i] = int.Parse(tempContArray[1]);
            panel.propCountText[i].text = "X" + tempContArray[1];//配置当前道具数量
            // The icon lookup goes from type to icon name to sprite; an unknown name leaves the
            // image with a null sprite.
            panel.propImage[i].sprite = SpriteManager.Instance.GetSpriteByName(PropTypeData.Instance.GetPropIconName(panel.propTypeArray[i]));//配置当前道具图标
        }

        // ShenHe shows the separate cancel and buy buttons at x = -135 and 135, keeping their y.
        // LiBaoBai and LiBaoHei hide those buttons and use buttonArea instead, sized 720x380 with
        // the normal close background, or 720x1800 with the black one. Other values leave the
        // layout untouched.
        switch (PlatformSetting.Instance.PayVersionType)
        {
            case PayVersionItemType.ShenHe://如果是原生版本
                panel.cancleBtn.gameObject.SetActive(true);//不透明显示 关闭按钮
                panel.sureBtn.gameObject.SetActive(true);//不透明显示 结算按钮
                panel.cancleBtn.transform.localPosition = new Vector3(-135, panel.cancleBtn.transform.localPosition.y, 0);//设置两个按钮位置
                panel.sureBtn.transform.localPosition = new Vector3(135, panel.sureBtn.transform.localPosition.y, 0);//设置两个按钮位置
                panel.sureText.text = GetButtonText(type.ToString());//配置按钮文本
                panel.sureText.text = panel.sureText.text.Replace("￥", cost.ToString());//替换金额
                panel.buttonArea.gameObject.SetActive(false);//隐藏失效的按钮区域挂载
                panel.closeObj.SetActive(true);//设置关闭按钮背景  
                panel.LiBaoHeiCloseObj.SetActive(false);//仿黑色关闭按钮背景
                break;
            case PayVersionItemType.LiBaoBai://如果是礼包版本
                panel.cancleBtn.gameObject.SetActive(false);//隐藏两个失效的按钮
                panel.sureBtn.gameObject.SetActive(false);//隐藏两个失效的按钮
                panel.buttonArea.gameObject.SetActive(true);//显示生效的按钮区域挂载
                panel.buttonArea.sizeDelta = new Vector2(720, 380);//设置按钮区域大小
                panel.closeObj.SetActive(true);//设置关闭按钮背景  
                panel.LiBaoHeiCloseObj.SetActive(false);//仿黑色关闭按钮背景
                panel.areaSureText.text = GetButtonText(type.ToString());//配置区域化的结算按钮文本
                panel.areaSureText.text = panel.areaSureText.text.Replace("￥", cost.ToString());//配置区域化的结算按钮文本
                break;
            case PayVersionItemType.LiBaoHei://如果是礼包版本
                panel.cancleBtn.gameObject.SetActive(false);//隐藏两个失效的按钮
                panel.sureBtn.gameObject.SetActive(false);//隐藏两个失效的按钮
                panel.buttonArea.gameObject.SetActive(true);//显示生效的按钮区域挂载
                panel.buttonArea.sizeDelta = new Vector2(720, 1800);//设置按钮区域大小
                panel.areaSureText.text = GetButtonText(type.ToString());//配置区域化的结算按钮文本
                panel.areaSureText.text = panel.areaSureText.text.Replace("￥", cost.ToString());//配置区域化的结算按钮文本
                panel.closeObj.SetActive(false);//隐藏关闭按钮背景
                panel.LiBaoHeiCloseObj.SetActive(true);//仿黑色关闭按钮背景
                break;
            default:
                break;
        }

    }

    private string GetButtonText(string type)
    {
        // Setting 0 or any unrecognized value uses the per-type text from PayJsonData; 1 to 3
        // select fixed strings.
        switch (PlatformSetting.Instance.PayButtonText)
        {
            case "0":
                return PayJsonData.Instance.GetButtonText(type);
            case "1":
                return "立即购买";
            case "2":
                return "立即抢购";
            case "3":
                return "立即领取";
            default:
                return PayJsonData.Instance.GetButtonText(type);
        }
    }

}
