// Stand-in for DOTween's UI shortcuts (DG.Tweening asset, not rebuilt): Image.DOColor, a tween whose
// target is the image.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class UIShortcutExtensions
    {
        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            Tweener tweener = DOTween.To(() => target.color, c => target.color = c, endValue, duration);
            tweener.target = target;
            return tweener;
        }
    }
}
