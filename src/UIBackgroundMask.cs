/*
 * Keeps one shared pair of full-screen mask images and moves them between the UIManager canvases
 * so that each panel type gets the right backdrop. The translucent mask fades to alpha 0.65 and
 * the opaque mask goes to alpha 1. Instance creates the object from a Resources prefab the first
 * time it is read. Init must then run to attach it to the first canvas and size both images to the
 * screen. Show takes a panel type, stops running color tweens on the images, sets or fades their
 * colors and reparents them. It then fixes the opaque mask's layer and both masks' sibling order,
 * partly from UIManager.PrePanelType.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIBackgroundMask : MonoBehaviour
{
    /// <summary>
    /// Lazy singleton. The first read instantiates the UI/UIBackgroundMask prefab and takes its
    /// component, but it does not parent or size the object; Init does that. Unity's overloaded
    /// null check makes a read after the object was destroyed create a fresh instance, which again
    /// needs Init.
    /// </summary>
    private static UIBackgroundMask _instance = null;
    public static UIBackgroundMask Instance
    {
        get
        {
            if (_instance == null )
            {
                GameObject prefab = Resources.Load<GameObject>("UI/UIBackgroundMask");
                GameObject go = Object.Instantiate(prefab);
                go.name = "UIBackgroundMask";
                _instance = go.GetComponent<UIBackgroundMask>();
            }
            return _instance;
        }
    }
    /// <summary>
    /// All four references are set on the prefab, and Show dereferences them on every call. Each
    /// transform is expected to belong to the image of the same kind.
    /// </summary>
    public Image translucentMaskImage;//透明黑色遮罩
    public Image noTranslucentMaskImage;//非透明黑色遮罩
    public Transform translucentMaskImageTran;//透明黑色遮罩transform
    public Transform noTranslucentImageTran;//非透明黑色遮罩transform

    /// <summary>
    /// The three colors differ only in alpha. White RGB leaves the sprite's own color unchanged,
    /// and Show uses translucentZero to hide either mask, not only the translucent one.
    /// </summary>
    private Color translucentZero = new Color(1, 1, 1, 0);//透明黑色遮罩Alpha=0
    private Color translucentHalf = new Color(1, 1, 1, 0.65f);//透明黑色遮罩Alpha=0.65
    private Color translucentOne = new Color(1, 1, 1, 1);//非透明黑色遮罩

    //设计尺寸
    private const int referenceResolutionWidth = 720;
    private const int referenceResolutionHeith = 1280;

    /// <summary>
    /// Written by MatchScree with the mask size it computed, in canvas units.
    /// </summary>
    private int origScreenWidth;//设计宽度
    private int origScreenHeight;//设计高度

    /// <summary>
    /// Fade length in seconds for every DOColor call in Show. The cases that use SetDelay wait that
    /// long before this fade begins.
    /// </summary>
    private float durationTime = 0.4f;//持续时间
    private bool bInit;

    public enum BackgroundMaskType
    {
        Translucent,
        NoTranslucent,
    }

    /// <summary>
    /// Sizes both mask images from the current screen. On a screen that Util.GetIsLongScreen
    /// reports as long, both design sides are scaled by 1 + (height/1280 - width/720).
    /// </summary>
    private void MatchScree()
    {
        if (Util.GetIsLongScreen())//判断长屏
        {
            float changeScreenRste = (Screen.height * 1f / referenceResolutionHeith);
            float rate = (Screen.width * 1f / referenceResolutionWidth);

            // Worked example for 1080x2340: 2340/1280 = 1.828125 and 1080/720 = 1.5, so the factor
            // is 1.328125. The int casts truncate, giving 956 x 1700.
            origScreenWidth = (int)(referenceResolutionWidth * (1 + changeScreenRste - rate));
            origScreenHeight = (int)(referenceResolutionHeith * (1 + changeScreenRste - rate));

            translucentMaskImage.rectTransform.sizeDelta = new Vector2(origScreenWidth, origScreenHeight);
            noTranslucentMaskImage.rectTransform.sizeDelta = new Vector2(origScreenWidth, origScreenHeight);

        }
        else//正常屏,按宽度算
        {
            // Otherwise the height stays at 1280 and the width follows the screen aspect.
            // 1080x1920 gives 0.5625 and a width of 720, and 1440x1920 gives 0.75 and a width of
            // 960.
            float changeScreenRste = (Screen.width * 1f / Screen.height);

            origScreenWidth = (int)(referenceResolutionHeith * changeScreenRste);
            origScreenHeight = referenceResolutionHeith;

            translucentMaskImage.rectTransform.sizeDelta = new Vector2(origScreenWidth, referenceResolutionHeith);
            noTranslucentMaskImage.rectTransform.sizeDelta = new Vector2(origScreenWidth, referenceResolutionHeith);
        }

    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // Parents the mask object to the first canvas and resets its local transform, so it sits
        // at the canvas origin at unit scale before MatchScree sizes the images. MatchScree is
        // called only here, so the mask size follows a later resolution change only if Init runs
        // again.
        transform.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.FirstCanvas]);
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        MatchScree();

        bInit = true;
    }

    /// <summary>
    /// Every case kills color tweens on the images it touches, so a fade from an earlier Show
    /// cannot keep running over the new color. It then sets a color at once or starts a fade and
    /// reparents each mask. A mask that a case does not touch keeps its previous color, parent and
    /// any running fade. A panel type with no case changes neither image, but the layer and sibling
    /// steps after the switch still run.
    /// </summary>
    public void Show(PanelType type)
    {
        switch (type)
        {

            //MaininterfacePanel主界面,GameUIPanel游戏界面不需要遮罩 
            case PanelType.MaininterfacePanel:
            case PanelType.GameUIPanel:
                {
                    // Panels without a backdrop: both masks are hidden at once and parked on the
                    // first canvas.
                    if (DOTween.IsTweening(translucentMaskImage))
                        DOTween.Kill(translucentMaskImage);
                    if (DOTween.IsTweening(noTranslucentMaskImage))
                        DOTween.Kill(noTranslucentMaskImage);

                    translucentMaskImage.color = translucentZero;
                    noTranslucentMaskImage.color = translucentZero;
                    translucentMaskImageTran.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.FirstCanvas]);
                    noTranslucentImageTran.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.FirstCanvas]);
                }
                break;

            //BuildingDetailPanel建筑信息界面
            case PanelType.BuildingDetailPanel:
                {
                    // Same as the case above, but both hidden masks sit on the second canvas.
                    if (DOTween.IsTweening(translucentMaskImage))
                        DOTween.Kill(translucentMaskImage);
                    if (DOTween.IsTweening(noTranslucentMaskImage))
                        DOTween.Kill(noTranslucentMaskImage);

                    translucentMaskImage.color = translucentZero;
                    noTranslucentMaskImage.color = translucentZero;
                    translucentMaskImageTran.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.SecondCanvas]);
                    noTranslucentImageTran.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.SecondCanvas]);
                }
                break;

            //TreasurePanel寻宝界面,SettingPanel设置界面
            case PanelType.TreasurePanel:
            case PanelType.SettingPanel:
                {
                    // The opaque mask fades in on the second canvas while the translucent one is
                    // hidden on the first. DOColor starts from the image's current color, so if
                    // the opaque mask is already at alpha 1 no change is visible.
                    if (DOTween.IsTweening(translucentMaskImage))
                        DOTween.Kill(translucentMaskImage);
                    if (DOTween.IsTweening(noTranslucentMaskImage))
                        DOTween.Kill(noTranslucentMaskImage);

                    noTranslucentMaskImage.DOColor(translucentOne, durationTime);
                    noTranslucentImageTran.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.SecondCanvas]);
                    translucentMaskImage.color = translucentZero;
                    translucentMaskImageTran.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.FirstCanvas]);
                }
                break;

            //MainTreasureProbabilityPanel主界面寻宝概率界面
            case PanelType.MainTreasureProbabilityPanel:
                {
                    // The translucent mask fades to 0.65 on the second canvas and the opaque one
                    // is hidden on the first canvas.
                    if (DOTween.IsTweening(translucentMaskImage))
                        DOTween.Kill(translucentMaskImage);
                    if (DOTween.IsTweening(noTranslucentMaskImage))
                        DOTween.Kill(noTranslucentMaskImage);
                    translucentMaskImage.DOColor(translucentHalf, durationTime);
                    translucentMaskImageTran.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.SecondCanvas]);
                    noTranslucentMaskImage.color = translucentZero;
                    noTranslucentImageTran.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.FirstCanvas]);
                }
                break;

            //CharacterDetailPanel属性信息界面,GameEndingScorePanel结算分数界面,EquipmentPanel装备详细属性界面
            case PanelType.CharacterDetailPanel:
            case PanelType.GameEndingScorePanel:
            case PanelType.EquipmentPanel:
                {
                    if (DOTween.IsTweening(translucentMaskImage))
                        DOTween.Kill(translucentMaskImage);
                    if (DOTween.IsTweening(noTranslucentMaskImage))
                        DOTween.Kill(noTranslucentMaskImage);

                    // The opaque mask goes to BackGroundCanvas at full alpha with no fade. The
                    // steps after the switch put it on layer 9 and at sibling index 1 there, and
                    // the translucent mask is hidden on the second canvas.
                    noTranslucentImageTran.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.BackGroundCanvas]);
                    noTranslucentMaskImage.color = translucentOne;
                    translucentMaskImage.color = translucentZero;
                    translucentMaskImageTran.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.SecondCanvas]);

                }
                break;

            //TaskPanel挑战任务界面,PausePanel暂停界面,ResurreecPanel复活界面,AdSkillPanel广告技能界面，ContinueFlyPanel续飞界面，LastFlyPanel最后的飞翔界面
            case PanelType.TaskPanel:
            case PanelType.PausePanel:
            case PanelType.ResurreecPanel:
            case PanelType.AdSkillPanel:
            case PanelType.ContinueFlyPanel:
            case PanelType.LastFlyPanel:
                {
                    if (DOTween.IsTweening(translucentMaskImage))
                        DOTween.Kill(translucentMaskImage);
                    if (DOTween.IsTweening(noTranslucentMaskImage))
                        DOTween.Kill(noTranslucentMaskImage);
                    // Same layout as the probability panel case: a translucent fade on the second
                    // canvas and a hidden opaque mask on the first.
                    translucentMaskImage.DOColor(translucentHalf, durationTime);
                    translucentMaskImageTran.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.SecondCanvas]);
                    noTranslucentMaskImage.color = translucentZero;
                    noTranslucentImageTran.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.FirstCanvas]);
                }
                break;

            //UnlockBuildingPanel解锁建筑界面
            case PanelType.UnlockBuildingPanel:
                {
                    if (DOTween.IsTweening(translucentMaskImage))
                        DOTween.Kill(translucentMaskImage);
                    if (DOTween.IsTweening(noTranslucentMaskImage))
                        DOTween.Kill(noTranslucentMaskImage);

                    // The fade waits 0.9 s before it begins, so the backdrop reaches 0.65 about
                    // 1.3 s after the call.
                    translucentMaskImage.DOColor(translucentHalf, durationTime).SetDelay(0.9f);
                    translucentMaskImageTran.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.SecondCanvas]);
                    noTranslucentMaskImage.color = translucentZero;
                    noTranslucentImageTran.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.FirstCanvas]);
                }
                break;

            //RankingPanel排行榜界面,ShopPanel商店界面
            case PanelType.RankingPanel:
            case PanelType.ShopPanel:
                {
                    if (DOTween.IsTweening(translucentMaskImage))
                        DOTween.Kill(translucentMaskImage);
                    if (DOTween.IsTweening(noTranslucentMaskImage))
                        DOTween.Kill(noTranslucentMaskImage);
                    // Opaque fade on the third canvas, with the translucent mask hidden on the
                    // first.
                    noTranslucentMaskImage.DOColor(translucentOne, durationTime);
                    noTranslucentImageTran.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.ThirdCanvas]);
                    translucentMaskImage.color = translucentZero;
                    translucentMaskImageTran.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.FirstCanvas]);
                }
                break;

            //TreasureProbabilityPanel寻宝概率界面
            case PanelType.TreasureProbabilityPanel:
            case PanelType.ExchangeCodeRewardPanel:
                {
                    if (DOTween.IsTweening(translucentMaskImage))
                        DOTween.Kill(translucentMaskImage);
                    if (DOTween.IsTweening(noTranslucentMaskImage))
                        DOTween.Kill(noTranslucentMaskImage);

                    // Both masks end up visible: the translucent one fades on the third canvas
                    // above an opaque mask that is set at once on the second canvas.
                    translucentMaskImage.DOColor(translucentHalf, durationTime);
                    translucentMaskImageTran.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.ThirdCanvas]);
                    noTranslucentMaskImage.color = translucentOne;
                    noTranslucentImageTran.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.SecondCanvas]);
                }
                break;

            //RankingRulePanel排行规则界面
            case PanelType.RankingRulePanel:
                {
                    if (DOTween.IsTweening(translucentMaskImage))
                        DOTween.Kill(translucentMaskImage);
                    if (DOTween.IsTweening(noTranslucentMaskImage))
                        DOTween.Kill(noTranslucentMaskImage);

                    // Opaque fade on the fourth canvas, with the translucent mask hidden on the
                    // first.
                    noTranslucentMaskImage.DOColor(translucentOne, durationTime);
                    noTranslucentImageTran.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.FourthCanvas]);
                    translucentMaskImage.color = translucentZero;
                    translucentMaskImageTran.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.FirstCanvas]);
                }
                break;

            //RankingRewardPanel排行奖励界面
            case PanelType.RankingRewardPanel:
                {
                    if (DOTween.IsTweening(translucentMaskImage))
                        DOTween.Kill(translucentMaskImage);
                    if (DOTween.IsTweening(noTranslucentMaskImage))
                        DOTween.Kill(noTranslucentMaskImage);

                    // Translucent fade on the fourth canvas above an opaque mask set at once on
                    // the third canvas.
                    translucentMaskImage.DOColor(translucentHalf, durationTime);
                    translucentMaskImageTran.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.FourthCanvas]);
                    noTranslucentMaskImage.color = translucentOne;
                    noTranslucentImageTran.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.ThirdCanvas]);
                }
                break;

            //NickNameSettingPanel昵称设置界面
            case PanelType.NickNameSettingPanel:
                {
                    if (DOTween.IsTweening(translucentMaskImage))
                        DOTween.Kill(translucentMaskImage);
                    if (DOTween.IsTweening(noTranslucentMaskImage))
                        DOTween.Kill(noTranslucentMaskImage);

                    // Same as the ranking reward case, except that the translucent fade starts
                    // after a 0.7 s delay.
                    translucentMaskImage.DOColor(translucentHalf, durationTime).SetDelay(0.7f);
                    translucentMaskImageTran.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.FourthCanvas]);
                    noTranslucentMaskImage.color = translucentOne;
                    noTranslucentImageTran.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.ThirdCanvas]);
                }
                break;

            //NewPlayerGiftPanel新手礼包界面,LimitTimeGiftPanel限时礼包界面,UpgradeGiftPanel升级礼包界面,ChangXiangGiftPanel礼包界面,
            //PropNotEnoughPanel道具不足界面,EquipUpgradePanel装备升级礼包,ShopSecondSurePanel商店二次确认界面,
            //QuitGamePanel退出游戏界面,FreeCheckPointGift秒杀礼包界面,MonthCardGiftPanel月卡礼包界面,MonthCardGiftRewardPanel月卡礼包奖励界面
            case PanelType.NewPlayerGiftPanel:
            case PanelType.LimitTimeGiftPanel:
            case PanelType.UpgradeGiftPanel:
            case PanelType.ChangXiangGiftPanel:
            case PanelType.PropNotEnoughPanel:
            case PanelType.EquipUpgradePanel:
            case PanelType.ShopSecondSurePanel:
            case PanelType.QuitGamePanel:
            case PanelType.FreeCheckPointGift:
            case PanelType.MonthCardGiftPanel:
            case PanelType.MonthCardGiftRewardPanel:
                {
                    // Only the translucent mask is touched: its tween is killed and it fades in on
                    // the fourth canvas. The opaque mask keeps its color, its parent and any fade
                    // still running from the previous Show.
                    if (DOTween.IsTweening(translucentMaskImage))
                        DOTween.Kill(translucentMaskImage);

                    translucentMaskImage.DOColor(translucentHalf, durationTime);
                    translucentMaskImageTran.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.FourthCanvas]);
                }
                break;

            //SignPanel7天签到界面，SignWeekPanel7天循环签到界面，MailBoxPanel邮箱界面
            case PanelType.SignPanel:
            case PanelType.SignWeekPanel:
            case PanelType.MailBoxPanel:
                {
                    if (DOTween.IsTweening(translucentMaskImage))
                        DOTween.Kill(translucentMaskImage);
                    if (DOTween.IsTweening(noTranslucentMaskImage))
                        DOTween.Kill(noTranslucentMaskImage);

                    // Translucent fade on the fourth canvas. Unlike the gift group above, the
                    // opaque mask is hidden and moved back to the first canvas.
                    translucentMaskImage.DOColor(translucentHalf, durationTime);
                    translucentMaskImageTran.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.FourthCanvas]);
                    noTranslucentMaskImage.color = translucentZero;
                    noTranslucentImageTran.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.FirstCanvas]);
                }
                break;

            //TreasureWinningPanel寻宝获奖界面,AdvertisementRewardPanel广告奖励界面,MainTreasureWinningPanel主界面寻宝获奖界面
            case PanelType.TreasureWinningPanel:
            case PanelType.AdvertisementRewardPanel:
            case PanelType.MainTreasureWinningPanel:
                {
                    // Only the opaque mask changes: it fades in on the fifth canvas, and the
                    // translucent mask keeps its previous state and any running fade.
                    if (DOTween.IsTweening(noTranslucentMaskImage))
                        DOTween.Kill(noTranslucentMaskImage);

                    noTranslucentMaskImage.DOColor(translucentOne, durationTime);
                    noTranslucentImageTran.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.FifthCanvas]);
                }
                break;

            //VersionInfoPanel游戏更新界面,MonthCardInfoPanel月卡信息界面,RedPacketRewardPanel红包奖励界面,SignDoubleRewardPanel签到双倍奖励界面
            case PanelType.VersionInfoPanel:
            case PanelType.MonthCardInfoPanel:
            case PanelType.RedPacketRewardPanel:
            case PanelType.SignDoubleRewardPanel:
                {
                    if (DOTween.IsTweening(translucentMaskImage))
                        DOTween.Kill(translucentMaskImage);
                    if (DOTween.IsTweening(noTranslucentMaskImage))
                        DOTween.Kill(noTranslucentMaskImage);

                    // Translucent fade on the fifth canvas after a 0.4 s delay, with the opaque
                    // mask hidden on the first canvas.
                    translucentMaskImage.DOColor(translucentHalf, durationTime).SetDelay(0.4f);
                    translucentMaskImageTran.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.FifthCanvas]);
                    noTranslucentMaskImage.color = translucentZero;
                    noTranslucentImageTran.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.FirstCanvas]);
                }
                break;

            //WarnTipPanel警告提示界面
            case PanelType.WarnTipPanel:
                {
                    if (DOTween.IsTweening(translucentMaskImage))
                        DOTween.Kill(translucentMaskImage);
                    if (DOTween.IsTweening(noTranslucentMaskImage))
                        DOTween.Kill(noTranslucentMaskImage);

                    // The translucent mask fades in on the fifth canvas. The opaque mask keeps its
                    // parent and color, but its tween was killed above, so a fade in progress
                    // stops at its current alpha.
                    translucentMaskImage.DOColor(translucentHalf, durationTime);
                    translucentMaskImageTran.SetParent(UIManager.Instance.m_CanvasList[UIManager.CanvasType.FifthCanvas]);
                }
                break;
        }

        // Puts the opaque mask on layer 5, Unity's built-in UI layer, after every call. The parent
        // is the canvas object itself, so that canvas's layer changes too.
        noTranslucentImageTran.parent.gameObject.layer = 5;//Transform所在父物体设置层级5
        noTranslucentImageTran.gameObject.layer = 5;//Transform设置层级5

        // For the three detail panels, both objects move to layer 9. Of the sibling calls here,
        // only the translucent mask's lasts, because the block at the end sets the opaque mask's
        // index again.
        if (type == PanelType.CharacterDetailPanel || type == PanelType.GameEndingScorePanel || type == PanelType.EquipmentPanel)
        {
            noTranslucentImageTran.parent.gameObject.layer = 9;//Transform所在父物体设置层级9
            noTranslucentImageTran.gameObject.layer = 9;//Transform设置层级9
            noTranslucentImageTran.SetSiblingIndex(1);
            translucentMaskImageTran.SetAsFirstSibling();
        }
        else if (UIManager.Instance.PrePanelType == PanelType.CharacterDetailPanel || UIManager.Instance.PrePanelType == PanelType.GameEndingScorePanel || UIManager.Instance.PrePanelType == PanelType.EquipmentPanel)
        {
            // Coming from a detail panel, these four gift panels never move the opaque mask, so it
            // is still under BackGroundCanvas. It goes back to layer 9 after the reset to 5 above,
            // while every other panel leaves it on layer 5.
            if (type == PanelType.UpgradeGiftPanel || type == PanelType.ShopSecondSurePanel || type == PanelType.NewPlayerGiftPanel || type == PanelType.LimitTimeGiftPanel)
            {
                noTranslucentImageTran.parent.gameObject.layer = 9;//Transform所在父物体设置层级9 
                noTranslucentImageTran.gameObject.layer = 9;//Transform设置层级9  
                noTranslucentImageTran.SetAsFirstSibling();
                translucentMaskImageTran.SetAsFirstSibling();
            }
            else
            {
                noTranslucentImageTran.SetAsFirstSibling();
                translucentMaskImageTran.SetAsFirstSibling();
            }
        }
        else
        {
            noTranslucentImageTran.SetAsFirstSibling();
            translucentMaskImageTran.SetAsFirstSibling();
        }
        // Final placement of the opaque mask: index 1 under BackGroundCanvas and index 0 under any
        // other canvas. Unity UI draws earlier siblings first, so index 0 keeps the mask behind
        // the panel's own children. When both masks share a canvas, the translucent one, already
        // placed first, moves to index 1.
        if (noTranslucentImageTran.parent == UIManager.Instance.m_CanvasList[UIManager.CanvasType.BackGroundCanvas])
        {
            noTranslucentImageTran.SetSiblingIndex(1);//保证在背景图(1层)上方
        }
        else
        {
            noTranslucentImageTran.SetAsFirstSibling();
        }
    }
}
