/*
 * Offers a fixed 18 keys and decorates its claim button. Unless the pay version is ShenHe,
 * ShowPanelCallBack may show a finger guide and start a looping scale pulse on the button effect,
 * each when PlayerData enables it. HidePanel kills that pulse and hides the effects. Both close
 * and claim hide the panel and resume GameController, but only GetOnClick adds the keys, marks the
 * gift as taken and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 关卡礼包
/// </summary>
public class FreeCheckPointGift : PanelBase
{
    public Text keyCountText;//钥匙数量
    public ParticleSystem buttonPs;//按钮特效
    public ParticleSystem shouzhiPs;//手指移动特效
    public FingerGuide fingerGuide;//手指动画控制器
    private Transform psTran;
    private int keyCount = 18;
    /// <summary>
    /// Start and end scales of the breathing pulse on the button effect's first child.
    /// </summary>
    private Vector3 psOriginalScale = new Vector3(0.66f, 0.63f, 0);
    private Vector3 effectedScale = new Vector3(0.75f, 0.7f, 0);



    public override void InitPanel()
    {
        base.InitPanel();
        keyCountText.text = "X" + keyCount;
    }

    public override void ShowPanelCallBack()
    {
        base.ShowPanelCallBack();
        //苹果审核期间不展示下面东西
        if(PlatformSetting.Instance.PayVersionType != PayVersionItemType.ShenHe)
        {
            //手指引导动画
            if(SingletonBase<PlayerData>.Instance.GetPlayFingerGuideState() && fingerGuide != null)
            {
                fingerGuide.gameObject.SetActive(true);
                if (shouzhiPs != null) shouzhiPs.gameObject.SetActive(true);
            }
            //按钮呼吸特效
            if (buttonPs != null)
            {
                buttonPs.gameObject.SetActive(true);
                if (SingletonBase<PlayerData>.Instance.GetPlayBreathingEffectState())
                {
                    psTran = buttonPs.transform.GetChild(0);
                    // Reset before tweening so each showing pulses from the same size.
                    psTran.localScale = psOriginalScale;
                    // A yoyo every 0.6 s with int.MaxValue loops keeps running until HidePanel
                    // calls DOKill.
                    psTran.DOScale(effectedScale, 0.6f).SetLoops(int.MaxValue, LoopType.Yoyo).SetEase(Ease.Linear);
                }
            }
        }
       
    }


    public override void HidePanel()
    {
        base.HidePanel();
        if (buttonPs != null)
        {
            // psTran stays null if the pulse never started, so the kill is skipped then.
            if(psTran != null) psTran.DOKill();
            buttonPs.gameObject.SetActive(false);//按钮呼吸特效关闭
        }
        if (shouzhiPs != null) shouzhiPs.gameObject.SetActive(false);
        
    }

    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.FreeCheckPointGift);
        GameController.Instance.Resume();
    }

    public void GetOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        SingletonBase<PlayerData>.Instance.AddPropNum(PropType.Key, keyCount);
        UIManager.Instance.HidePanel(PanelType.FreeCheckPointGift);
        SingletonBase<PlayerData>.Instance.SetFreeCheckPointGiftState(true);
        SingletonBase<PlayerData>.Instance.SaveData();
        GameController.Instance.Resume();
    }
}
