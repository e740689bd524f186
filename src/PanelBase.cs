/*
 * Base for UI panels that relocalize their texts and animate showing and hiding. InitPanel must
 * run first: it subscribes to the player's language-change event and caches every LocalizationText
 * below the panel. ShowPanel activates the object and plays each child UIDotweenEffect, while
 * HidePanel rewinds them. In both, only the first effect found carries the completion callback,
 * which is ShowPanelCallBack on show and deactivation on hide.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelBase : MonoBehaviour
{
    protected LanguageType m_PanelLanguageType;
    private List<LocalizationText> localizationTextList = new List<LocalizationText>();

    public bool IsActiveInScene { get { return gameObject.activeSelf && gameObject.activeInHierarchy; } }

    public virtual void InitPanel()
    {
        PlayerData.Instance.LanguageChangeEvent += LanguageChange;
        // Passing true includes inactive children, so texts on hidden sub-objects are relocalized
        // too; children added after this call are not cached.
        GetComponentsInChildren(true, localizationTextList);
    }

    private void LanguageChange(LanguageType type)
    {
        // Repeated notifications for the current language skip the loop over all texts.
        if (m_PanelLanguageType == type)
        {
            return;
        }
        m_PanelLanguageType = type;
        for (int i = 0; i < localizationTextList.Count; i++)
        {
            localizationTextList[i].ApplyLocalization(type);
        }
    }

    protected void BeforeShowPanel()
    {
    }

    public virtual void ShowPanel()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        //播放动画
        UIDotweenEffect[] effectArr = gameObject.GetComponentsInChildren<UIDotweenEffect>();
        for (int i = 0; i < effectArr.Length; i++)
        {
            // With no effects found, ShowPanelCallBack is never called.
            if (i == 0)
            {
                effectArr[i].DotweenEffectPlay(ShowPanelCallBack);
            }
            else
            {
                effectArr[i].DotweenEffectPlay(null);
            }
        }
    }

    public virtual void ShowPanelCallBack()
    {
    }

    protected void AfterShowPanel()
    {
    }

    protected void BeforeHidePanel()
    {
    }

    public virtual void HidePanel()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        //播放隐藏动画
        UIDotweenEffect[] effectArr = gameObject.GetComponentsInChildren<UIDotweenEffect>();
        for (int i = 0; i < effectArr.Length; i++)
        {
            // With no effects found, the rewind callback never runs, so the object stays active.
            if (i == 0)
            {
                effectArr[i].DotweenEffectRewind(HidePanelCallBack);
            }
            else
            {
                effectArr[i].DotweenEffectRewind(null);
            }

        }
    }

    private void HidePanelCallBack()
    {
        gameObject.SetActive(false);
    }

    protected void AfterHidePanel()
    {
    }

    /// <summary>
    /// 当成为焦点界面
    /// </summary>
    public virtual void CurrentFocusPanel()
    {

    }

    public virtual void Back()
    {

    }

    public virtual void OnResume()
    {
        
    }
}
