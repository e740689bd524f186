/*
 * A popup with an icon and a +count that grows in, holds, collapses vertically and then destroys
 * itself.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 飘个东西 item
/// </summary>
public class IconItem : MonoBehaviour
{
    public Text countText;
    public Image icon;
    public ParticleSystem ps;

    /// <summary>
    /// Loads the sprite from SpriteManager by name. The sequence lasts 2s (0.5s in, a 1s hold, 0.5s
    /// out) and then runs CallBack.
    /// </summary>
    public void PlayAnimEffect(string iconName, int count, Action e)
    {

        icon.sprite = SpriteManager.Instance.GetSpriteByName(iconName);
        countText.text = "+" + count.ToString();

        Sequence sequence = DOTween.Sequence();
        sequence.Append(transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack));
        sequence.AppendInterval(1.0f);
        sequence.Append(transform.DOScale(new Vector3(1, 0, 0), 0.5f));
        sequence.OnComplete(() =>
        {
            CallBack(e);
        });
        sequence.Play();

        ps.Play();
    }

    /// <summary>
    /// The caller's callback, if there is one, runs before the object is destroyed.
    /// </summary>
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
