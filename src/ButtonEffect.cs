using DG.Tweening;
using UnityEngine;


public class ButtonEffect : MonoBehaviour
{
    /// <summary>
    /// The scale as found on enable is the target of the pop-in; DOKill first stops any tween still
    /// running so it does not corrupt that size.
    /// </summary>
    private void OnEnable()
    {
        var temp = transform.localScale;//获取原始大小
        transform.DOKill();
        transform.localScale=Vector3.zero;
        transform.DOScale(temp, 0.6f).SetEase(Ease.OutBack);
        // Any earlier repeat is cancelled first, so only one schedule of the 3-second
        // shake runs.
        CancelInvoke("AnimEffect");
        InvokeRepeating("AnimEffect", 0.8f, 3f);
    }

    void AnimEffect()
    {
        transform.DOShakeScale(1f, 0.15f);
    }
}
