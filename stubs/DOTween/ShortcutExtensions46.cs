// Stand-in for DOTween's ShortcutExtensions46: tweens on the UI (CanvasGroup, Image, RectTransform, Text).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions46
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.alpha, v => target.alpha = v, endValue, duration,
                Plugins.LerpFloat, Plugins.AddFloat);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return new ValueTweener<Color>(target, () => target.color, v => target.color = v, endValue, duration,
                Plugins.LerpColor, Plugins.AddColor);
        }

        /// <summary>
        /// DOAnchorPos here has no snapping argument, which DOTween's version has.
        /// </summary>
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return new ValueTweener<Vector2>(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration,
                Plugins.LerpVector2, Plugins.AddVector2);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.anchoredPosition.x,
                v => target.anchoredPosition = new Vector2(v, target.anchoredPosition.y), endValue, duration, Plugins.LerpFloat, Plugins.AddFloat);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.anchoredPosition.y,
                v => target.anchoredPosition = new Vector2(target.anchoredPosition.x, v), endValue, duration, Plugins.LerpFloat, Plugins.AddFloat);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return new ValueTweener<Vector2>(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration,
                Plugins.LerpVector2, Plugins.AddVector2);
        }

        /// <summary>
        /// DOText here takes none of DOTween's rich-text or scramble arguments.
        /// </summary>
        public static Tweener DOText(this Text target, string endValue, float duration)
        {
            return new ValueTweener<string>(target, () => target.text, v => target.text = v, endValue, duration,
                Plugins.LerpText, null);
        }
    }
}
