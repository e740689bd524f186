/*
 * A popup showing the current task's icon. It grows in, holds for a second, collapses vertically
 * and destroys itself, running the caller's callback first.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TaskCompleteTipItem : MonoBehaviour
{
    public Image icon;
    public ParticleSystem ps;

    public void PlayAnimEffect(Action e)
    {
        // The icon is looked up from TaskManager's current task id at the moment of the call.
        icon.sprite = SpriteManager.Instance.GetSpriteByName(SingletonBase<TaskData>.Instance.GetTaskIcon(SingletonBase<TaskManager>.Instance.CurrentTaskId));

        Sequence sequence = DOTween.Sequence();
        sequence.Append(transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack));
        sequence.AppendInterval(1.0f);
        sequence.Append(transform.DOScale(new Vector3(1, 0, 0), 0.5f));
        // The whole sequence lasts 2s before the callback runs.
        sequence.OnComplete(() =>
        {
            CallBack(e);
        });
        sequence.Play();

        ps.Play();
    }

    private void CallBack(Action e)
    {
        if (e != null)
        {
            e();
        }
        Destroy(gameObject);
    }

    IEnumerator PlayPartilce()
    {
        yield return new WaitForSeconds(0.1f);
        ps.Play();
    }
}
