/*
 * Base panel for gift purchase windows. InitData stores the pay code and has PayUIConfigurator
 * fill this panel for that pay type, then lays out the confirm label around the optional ad icon.
 * ShowPanelCallBack turns on the finger guide and particle effects outside ShenHe and can start a
 * breathing scale tween. HidePanel stops that tween, hides the effects and resets giftType to
 * None.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GiftBase : PanelBase
{
    public Text titleText;
    public Text sureText;
    public Text hint1Text;
    public Text hint2Text;
    public Text areaSureText;

    public VertexEffects.CircleOutline hint1Outline;
  
    public Text[] propCountText;

    public Image[] propImage;

    public RectTransform cancleBtn;

    public RectTransform sureBtn;

    public RectTransform buttonArea;

    public GameObject closeObj;

    public GameObject LiBaoHeiCloseObj;
    public ParticleSystem buttonPs;
    public ParticleSystem shouzhiPs;

    public GiftType giftType;
    public GameObject adIcon;//赠金广告标志
    public int[] propCountArray;
    public int[] propTypeArray;

    public FingerGuide fingerGuide;

    Transform psTran;
    Vector3 psOriginalScale = new Vector3(0.66f, 0.63f, 0);
    Vector3 effectedScale = new Vector3(0.75f, 0.7f, 0);
    protected int payCode;

   public  System.Action PayCallbackSuccess;

    public void InitData(int mPayCode)
    {
        payCode = mPayCode;
        SingletonBase<PayUIConfigurator>.Instance.PayUIConfig((PayType)mPayCode, this);//赠金测试
        if (adIcon != null)//赠金测试
        {
            // Reads sureText after PayUIConfig has run. On "免费领取" the ad icon shows and the label
            // shrinks to size 30 and shifts 35 right; otherwise the icon hides and the label goes
            // back to 60 at x 0.
            if (sureText.text == "免费领取")
            {
                adIcon.SetActive(true);
                sureText.fontSize = 30;
                sureText.transform.localPosition = new Vector3(35f, 7, 0);
            }
            else
            {
                adIcon.SetActive(false);
                sureText.fontSize = 60;
                sureText.transform.localPosition = new Vector3(0f,7,0);
            }
        }      
    }
    public override void ShowPanelCallBack()
    {
        base.ShowPanelCallBack();
        if (PlatformSetting.Instance.PayVersionType != PayVersionItemType.ShenHe)
        {
            if (SingletonBase<PlayerData>.Instance.GetPlayFingerGuideState() && fingerGuide != null)
            {
                fingerGuide.gameObject.SetActive(true);

                if (shouzhiPs != null)
                {
                    shouzhiPs.gameObject.SetActive(true);
                }
            }
            if (buttonPs != null)
            {
                buttonPs.gameObject.SetActive(true);

                if (SingletonBase<PlayerData>.Instance.GetPlayBreathingEffectState())
                {
                    // Scales the particle system's first child between psOriginalScale and
                    // effectedScale every 0.6 s. It is reset to the original scale first, so each
                    // showing starts from the same size.
                    psTran = buttonPs.transform.GetChild(0);
                    psTran.localScale = psOriginalScale;
                    psTran.DOScale(effectedScale,0.6f).SetLoops(int.MaxValue,LoopType.Yoyo).SetEase(Ease.Linear);
                }             
            }
        }
    }
    public override void HidePanel()
    {
        base.HidePanel();
        if (buttonPs != null)
        {
            if (psTran != null)
            {
                // psTran is only set once the breathing effect has run, so the null check avoids
                // killing tweens on nothing.
                DOTween.Kill(psTran);
            }
            buttonPs.gameObject.SetActive(false);
        }
        if (shouzhiPs != null)
        {
            shouzhiPs.gameObject.SetActive(false);
        }
        // Resets giftType on every hide, so a tag set for one showing does not carry over to the
        // next.
        giftType = GiftType.None;
    }
}
