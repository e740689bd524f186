/*
 * While enabled, moves the object back and forth between StartPos and EndPos on an endless yoyo
 * tween, restarting from StartPos each time it is enabled.
 */
using DG.Tweening;
using UnityEngine;

public class FingerGuide : MonoBehaviour {
    float Duration = 0.6f;
    Ease EaseType = Ease.Linear;
    Vector3 StartPos = new Vector3(65f, -325f, 0f);
    Vector3 EndPos = new Vector3(30f, -290f, 0);

    private void OnEnable()
    {
        transform.localPosition = StartPos;
        transform.DOLocalMove(EndPos,Duration).SetEase(Ease.OutCubic).SetLoops(int.MaxValue,LoopType.Yoyo);
    }
    private void OnDisable()
    {
        DOTween.Kill(transform);
        gameObject.SetActive(false);
    }
}
