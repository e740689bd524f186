/*
 * Moves a pointer object from a start to an end local position on a repeating cubic ease-out loop,
 * after an optional delay. InitInfo must set the positions, duration, rotation and delay before
 * Show schedules the loop, and Hide only deactivates the object.
 */
using UnityEngine;
using DG.Tweening;

public class FingerAnimation : MonoBehaviour
{
    private Vector3 startPos;
    private Vector3 endPos;
    private float animTime;
    private float delayTime;

    public void InitInfo(Vector3 _startPos, Vector3 _endPos, float _animTime, Vector3 angle, float _delayTime = 0f)
    {
        this.startPos = _startPos;
        this.endPos = _endPos;
        this.animTime = _animTime;
        gameObject.transform.localEulerAngles = angle;
        this.delayTime = _delayTime;
    }

    public void Show()
    {
        gameObject.SetActive(true);
        // Cancels any pending start, so repeated Show calls leave only one scheduled start.
        CancelInvoke("AnimEffect");
        Invoke("AnimEffect", delayTime);
    }

    void AnimEffect()
    {
        DOTween.Kill(this.transform);
        this.transform.localPosition = startPos;
        gameObject.SetActive(true);
        this.transform.DOLocalMove(endPos, animTime).SetEase(Ease.OutCubic).SetLoops(int.MaxValue);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
