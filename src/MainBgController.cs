/*
 * Controls the main-screen backgrounds: the sky sprite and its position, one city object per
 * scene, and the character background fade. Public methods switch between the main, detail and
 * game-end views. The fade tweens carry ids, so ShowInMainPanel and Reset can kill them before
 * they finish. StartRun hides the panel once the player's z reaches 30, shows the city after 1.5 s
 * and sets the sky from the selected scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MainBgController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; a later instance replaces an earlier one.
    /// </summary>
    public static MainBgController Instance;

    public Transform panelTran;
    public Image characterBg;

    public Image skyBg;
    public Vector3[] skyPosArr;

    public GameObject cityBg;
    public GameObject[] cityBgArr;

    PathologicalGames.SpawnPool modelPool;

    int sceneIndex;

    void Awake()
    {
        Instance = this;
        skyBg.gameObject.SetActive(true);
        characterBg.gameObject.SetActive(true);
    }

    public void Init()
    {
        
    }
    public void StartRun()
    {
        StartCoroutine("IEHidePanel");
        StartCoroutine("IEShowCityBg");
        // The selected scene is 1-based, while SetSkyBg takes a 0-based index.
        SetSkyBg(SingletonBase<PlayerData>.Instance.GetSelectScene() - 1, true);// 根据玩家数据初始化天空背景
    }

    public void Show3DPanel(PanelType type)
    {

    }

    System.Collections.IEnumerator IEShowCityBg()
    {
        yield return new WaitForSeconds(1.5f);// 延迟加载背景图片
        cityBg.SetActive(true);
    }

    /// <summary>
    /// 协程，延迟隐藏面板，必须等到玩家走出去后
    /// </summary>
    System.Collections.IEnumerator IEHidePanel()
    {
        // Polled every 2 seconds, so the panel can hide up to 2 s after the player passes z 30.
        while (PlayerController.Instance.transform.position.z < 30)
        {
            yield return new WaitForSeconds(2f);
        }

        panelTran.gameObject.SetActive(false);
    }

    /// <summary>
    /// The index is 0-based: 0 uses sprite "sky1" and skyPosArr[0] and activates only cityBgArr[0].
    /// With game true, the sky is tweened to that scene's position.
    /// </summary>
    public void SetSkyBg(int index, bool game = false)
    {
        sceneIndex = index;
        skyBg.sprite = SpriteManager.Instance.GetSpriteByName("sky" + (sceneIndex + 1));
        if (game)
        {
            skyBg.transform.DOLocalMove(skyPosArr[sceneIndex], 1.5f).SetEase(Ease.Linear);
        }

        for (int i = 0; i < cityBgArr.Length; i++)
        {
            if (cityBgArr[i] == null)
            {
                // Stops at the first null entry and leaves later entries unchanged.
                break;
            }

            cityBgArr[i].SetActive(i == sceneIndex ? true : false);
        }
    }

    /// <summary>
    /// 显示详细界面 人物背景渐显 切换人物展示和相机
    /// </summary>
    public void ShowDetailPanel(int id)
    {
        characterBg.color = new Color(1, 1, 1, 0);
        // Fades alpha from 0 to 1 over 0.5 s after a 0.5 s delay; the id lets ShowInMainPanel and
        // Reset cancel it.
        DOTween.To(()=>characterBg.color,r=>characterBg.color=r,new Color(1,1,1,1 ),.5f).SetDelay(.5f).SetId("ShowDetailPanel");//等.5秒在执行
        
        CharacterShowManager.Instance.ShowCharMagByType(CharacterShowManager.ShowType.DetailPanel);
        PlayerCamera.Instance.SetCameraType(PlayerCamera.CameraType.DetailShow);
        panelTran.gameObject.SetActive(false);
    }

    public void ShowInMainPanel()
    {
        // Kills pending fade-ins so they can't raise alpha again after this fade-out.
        if (DOTween.IsTweening("ShowDetailPanel")) DOTween.Kill("ShowDetailPanel");
        if (DOTween.IsTweening("ShowInGameEndingScorePanel")) DOTween.Kill("ShowInGameEndingScorePanel");
        DOTween.To(() => characterBg.color, r => characterBg.color = r, new Color(1, 1, 1, 0), .1f);

        CharacterShowManager.Instance.ShowCharMagByType(CharacterShowManager.ShowType.MainPanel);
        panelTran.gameObject.SetActive(true);
        // Returns the sky to the origin it may have been moved from by SetSkyBg with game true.
        skyBg.transform.localPosition = Vector3.zero;
        cityBg.SetActive(false);// 不激活城市背景
    }

    public void ShowInGameEndingScorePanel()
    {
        // 设置天空背景
        skyBg.sprite = SpriteManager.Instance.GetSpriteByName("sky" + (SingletonBase<PlayerData>.Instance.GetSelectScene()));
        cityBg.SetActive(false);
        panelTran.gameObject.SetActive(false);

        characterBg.color = new Color(1, 1, 1, 0);
        DOTween.To(() => characterBg.color, r => characterBg.color = r, new Color(1, 1, 1, 1), .5f).SetDelay(.3f).SetId("ShowInGameEndingScorePanel");//等.3秒在执行

        CharacterShowManager.Instance.ShowCharMagByType(CharacterShowManager.ShowType.GameEndPanel);
    }

    /// <summary>
    /// Cancels the named fades and hides the character background at once.
    /// </summary>
    public void Reset()
    {
        if (DOTween.IsTweening("ShowDetailPanel")) DOTween.Kill("ShowDetailPanel");
        if (DOTween.IsTweening("ShowInGameEndingScorePanel")) DOTween.Kill("ShowInGameEndingScorePanel");
        characterBg.color = new Color(1, 1, 1, 0);
    }
}
