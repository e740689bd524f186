/*
 * Runs the startup loading screen. Init sizes the background to the screen and starts a coroutine
 * that moves a simulated progress bar forward each frame. Past 30 percent it starts resource
 * preloading, and once preloading reports done it asks the UI manager to load panels. When the bar
 * reaches 100 and the UI manager reports its panels loaded, the main panel, music and role display
 * start and the loading object destroys itself.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LoadingPage : MonoBehaviour
{
    public Image Bg;
    public ProgressBar progressBar;
    public Text infoText;
    /// <summary>
    /// Progress in percent, from 0 to 100; it is divided by 100 before it reaches the bar.
    /// </summary>
    private float curProgressValue = 0;

    /// <summary>
    /// Guard so LoadAssets runs at most once.
    /// </summary>
    private bool startLoadUI;

    /// <summary>
    /// Guard so preloading and the particle pool are started at most once.
    /// </summary>
    private bool startPreLoadResourcesNow;
    //****** 设计参考分辨率

    private const int referenceResolutionWidth = 720;

    private const int referenceResolutionHeith = 1280;

    //****** 适配后的长度和高度
    //获取Unity窗体大小之后可以获取自适应的长宽,根据宽高比以及设计宽高比获取缩放比例进行参考
    private int origScreenWidth;

    private int origScreenHeight;

    public void Init()
    {
        startLoadUI = false;
        curProgressValue = 0;
        progressBar.Init();
        progressBar.SetProgress(0);
        // The coroutine is started by its method name, so renaming LoadScene breaks this call
        // without a compile error.
        StartCoroutine("LoadScene");
        MatchScree();
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Loading, "state", "start");
        RectTransform rect = transform.GetComponent<RectTransform>();
        rect.offsetMin = new Vector2(0, 0);
        rect.offsetMax = new Vector2(0, 0);
        infoText.gameObject.SetActive(BuildSetting.Instance.showCompanyInfo);
    }

    /// <summary>
    /// Sizes Bg for the screen. Long screens scale both reference sides by 1 + height ratio − width
    /// ratio: 1080×2340 gives 1 + 1.828 − 1.5 = 1.328, so 956×1700. Other screens set the width to
    /// 1280 × aspect and scale the height by width/720: 1536×2048 gives 960×1706.
    /// </summary>
    private void MatchScree()
    {
        if (Util.GetIsLongScreen())
        {
            //比较出自适应的比例,根据此比例重新设置UI画布的长宽
            float scaleTemp1 = Screen.height * 1f / referenceResolutionHeith;
            float scaleTemp2 = Screen.width * 1f / referenceResolutionWidth;
            origScreenWidth = (int) (referenceResolutionWidth * (1f + scaleTemp1 - scaleTemp2));
            origScreenHeight = (int) (referenceResolutionHeith * (1f + scaleTemp1 - scaleTemp2));
            Bg.rectTransform.sizeDelta = new Vector2(origScreenWidth, origScreenHeight);
        }
        else
        {
            float aspec = Screen.width * 1f / Screen.height;
            origScreenWidth = (int) (referenceResolutionHeith * aspec);
            origScreenHeight = (int) (referenceResolutionHeith * (origScreenWidth * 1f / referenceResolutionWidth));
            Bg.rectTransform.sizeDelta = new Vector2(origScreenWidth, origScreenHeight);
        }
    }

    /// <summary>
    /// Called once per frame by LoadScene. It adds 3 per frame up to 30 (ten frames), then 1 per
    /// frame, so the bar needs about 80 frames to reach 100.
    /// </summary>
    void SetProgress()
    {
        if (curProgressValue < 30)
        {
            curProgressValue += 3;
        }
        else
        {
            if (!startPreLoadResourcesNow)
            {
                startPreLoadResourcesNow = true;
                ResourcesLoadManager.Instance.PreLoadResourcesNow();
                ResourcesLoadManager.Instance.LoadParticlePool();
            }

            // This is checked every frame after 30, so UI loading starts on the first frame the
            // preload flag reads true.
            if (!startLoadUI && ResourcesLoadManager.Instance.isPreLoadResourcesNowComplete)
            {
                startLoadUI = true;
                LoadAssets();
            }

            curProgressValue++;
        }

        float realValue = curProgressValue / 100.0f;
        progressBar.SetProgress(realValue);
    }

    void LoadAssets()
    {
        UIManager.Instance.LoadPanel();
    }

    System.Collections.IEnumerator LoadScene()
    {
        while (curProgressValue < 100)
        {
            SetProgress();
            yield return new WaitForEndOfFrame();
        }

        // After the bar is full, this waits each frame for the UI manager's flag, which is set
        // outside this class.
        while (!UIManager.Instance.isLoadComplete)
        {
            yield return null;
        }

        LoadSceneComplete();
    }

    void LoadSceneComplete()
    {
        UIManager.Instance.ShowPanel(PanelType.MaininterfacePanel);
        AudioManager.Instance.PlayMusic(MusicName.UIBackground);
        CharacterShowManager.Instance.StartRoleShow();
        // Destroy takes effect at the end of the frame, so the lines below still run.
        Destroy(gameObject);
        Resources.UnloadUnusedAssets();
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Loading, "state", "end");
        GameController.Instance.CheckFPS();
    }
}
