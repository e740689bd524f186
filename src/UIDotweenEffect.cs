/*
 * Tweens one RectTransform's local position or local scale between startValue and endValue with
 * DOTween, using inspector settings. OnEnable snaps the target back to startValue and OnDisable
 * kills its tweens, so each activation starts over. DotweenEffectPlay runs forward and
 * DotweenEffectRewind runs back, each with its own one-slot completion callback. On low quality
 * settings both jump straight to their end value instead of animating.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;


public class UIDotweenEffect : MonoBehaviour
{
    /// <summary>
    /// tween播放结束回调
    /// </summary>
    public delegate void TweenComplateEventHandler();

    public RectTransform      tweenRectTransform;   //要缩放的RectTransform
    public TweenEffectType	  effectType;		    //效果类型
    /// <summary>
    /// Stored by DotweenEffectPlay and kept after it fires, so a later Play with no argument calls
    /// the same callback again.
    /// </summary>
    private Action ShowComplateCallBack;            //播放结束时，存储其他对象的回调

    public float			  useTime;			    //效果的播放时间，单位为秒，小于等于0时效果不播放。
    
    [Space(10)]
    public Vector3            startValue = Vector3.zero;		    //初始值
    public Vector3            endValue   = Vector3.zero;		    //结束值

    public Ease 			  easeType;			    //tween播放效果类型

    /// <summary>
    /// Used only by the rewind, which lasts useTime * useTimeRate. For example, 0.5 s * 0.6 gives a
    /// 0.3 s rewind.
    /// </summary>
    public float              useTimeRate = 1.0f;   //完成变换所用时间和效果播放时间的比率
    public float              delayTime = 0.2f;     //播放延时时间

    /// <summary>
    /// If this is left Unset, the first rewind copies easeType into it, and it keeps that value
    /// from then on.
    /// </summary>
    public Ease 			  remindEaseType;		//tween反向播放做效果类型

    public LoopType 		  loopType;			    //tween循环类型
    public int 				  loopCount;		    //tween循环次数

    
    
    [Space(10)]
    public bool refreshEffect = false;

    /// <summary>
    /// Set by DotweenEffectRewind and cleared once it has been raised, so each handler fires at
    /// most once.
    /// </summary>
    private event TweenComplateEventHandler TweenComplateEvent;

    protected void OnEnable()
    {
        if (tweenRectTransform == null)
        {
            tweenRectTransform = GetComponent<RectTransform>();
        }
        InitEffect();
    }

    protected void OnDisable()
    {
        if (tweenRectTransform == null)
        {
            tweenRectTransform = GetComponent<RectTransform>();
        }

        tweenRectTransform.DOKill(false);
    }

    protected void Update()
    {
        // Refresh only sets this flag, and the restart happens on the next Update. Ticking
        // refreshEffect in the inspector has the same effect.
        if (this.refreshEffect)
        {
            this.refreshEffect = false;
            this.InitEffect();
            this.DotweenEffectPlay();
        }
    }

    public void Refresh()
    {
        this.refreshEffect = true;
    }

    //初始化效果,设置初始值
    public void InitEffect()
    {
        // DOKill(false) stops tweens without completing them, so their OnComplete callbacks do not
        // run. When useTime is 0 or less, the target is left where it is.
        tweenRectTransform.DOKill(false);
        //效果播放时间小于等于0，不初始化
        if (useTime <= 0)
        {
            return;
        }
        switch (effectType)
        {
            case TweenEffectType.Move:
                {
                    tweenRectTransform.localPosition = startValue;
                    break;
                }
            case TweenEffectType.Scale:
                {
                    tweenRectTransform.localScale = startValue;
                    break;
                }
        }
    }

    //播放效果
    public void DotweenEffectPlay(Action e = null)
    {
        if (e != null)
        {
            ShowComplateCallBack = e;
        }
        // Low quality skips the animation: the target jumps to endValue and the callback is
        // invoked by name after useTime seconds. This path ignores delayTime and loops, and it
        // never reaches the useTime check below.
        if (SingletonBase<QualitySetting>.Instance.IsLowQuality)
        {
            if (effectType == TweenEffectType.Move)
            {
                tweenRectTransform.localPosition = endValue;
            }
            else if (effectType == TweenEffectType.Scale)
            {
                tweenRectTransform.localScale = endValue;
            }
            Invoke("ShowCallBack", useTime);
            return;
        }

        tweenRectTransform.DOKill(false);
        //效果播放时间小于等于0，不播放
        if (useTime <= 0)
        {
            return;
        }
        switch (effectType)
        {
            case TweenEffectType.Move:
                {
                    // OnComplete fires only after delayTime and all loops. With a loopCount of -1,
                    // DOTween loops forever and the callback never runs.
                    tweenRectTransform.DOLocalMove(endValue, useTime, false).SetLoops(loopCount, loopType)
                        .SetEase(easeType).SetDelay(delayTime).OnComplete(ShowCallBack);

                    break;
                }
            case TweenEffectType.Scale:
                {
                    tweenRectTransform.DOScale(endValue, useTime).SetLoops(loopCount, loopType).
                        SetEase(easeType).SetDelay(delayTime).OnComplete(ShowCallBack);

                    break;
                }
        }
    }

    private void ShowCallBack()
    {
        if (ShowComplateCallBack != null)
        {
            ShowComplateCallBack();
        }
    }

    //播放效果，反向回到初始值
    public void DotweenEffectRewind(TweenComplateEventHandler e = null)
    {
        // An inactive object returns at once, and the passed handler is not stored.
        if (gameObject.activeInHierarchy == false)
            return;

        if (e != null)
        {
            this.TweenComplateEvent = e;
        }

        if (SingletonBase<QualitySetting>.Instance.IsLowQuality)
        {
            if (effectType == TweenEffectType.Move)
            {
                tweenRectTransform.localPosition = startValue;
            }
            else if (effectType == TweenEffectType.Scale)
            {
                tweenRectTransform.localScale = startValue;
            }
            EventHandler();
            return;
        }

        tweenRectTransform.DOKill(false);
        //效果播放时间小于等于0，不播放
        if (useTime <= 0)
        {
            return;
        }

        if (remindEaseType == Ease.Unset)
        {
            remindEaseType = easeType;
        }

        switch (effectType)
        {
            case TweenEffectType.Move:
                {
                    // The rewind has no delay and lasts useTime * useTimeRate.
                    tweenRectTransform.DOLocalMove(startValue, useTime * useTimeRate, false).SetLoops(loopCount, loopType)
                        .SetEase(remindEaseType).OnComplete(EventHandler);
                    break;
                }
            case TweenEffectType.Scale:
                {
                    tweenRectTransform.DOScale(startValue, useTime * useTimeRate).SetLoops(loopCount, loopType).
                        SetEase(remindEaseType).OnComplete(EventHandler);

                    break;
                }
        }
    }
    /// <summary>
    /// Does nothing when no handler is set or the object is inactive. In that case the handler is
    /// kept for a later rewind.
    /// </summary>
    public void EventHandler()
    {
        if (this.TweenComplateEvent != null)
        {
            if (gameObject.activeInHierarchy == false)
                return;

            StartCoroutine(EventHandlerIE());
        }
    }
    /// <summary>
    /// The handler runs synchronously when StartCoroutine starts, before the first yield, and is
    /// cleared right after. A handler stored by a rewind started inside it is cleared as well.
    /// </summary>
    IEnumerator EventHandlerIE()
    {
        this.TweenComplateEvent();
        this.TweenComplateEvent = null;
        yield return null;
    }

    //重置效果
    public void Reset()
    {
        // Kills tweens and puts the target back at startValue regardless of useTime, unlike
        // InitEffect.
        tweenRectTransform.DOKill(false);

        switch (effectType)
        {
            case TweenEffectType.Move:
                {
                    tweenRectTransform.localPosition = startValue;
                    break;
                }
            case TweenEffectType.Scale:
                {
                    tweenRectTransform.localScale = startValue;
                    break;
                }
        }
    }
}
