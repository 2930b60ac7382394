// Stand-in for DOTween's ShortcutExtensions43: tweens on SpriteRenderer.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions43
    {
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return new ValueTweener<Color>(target, () => target.color, v => target.color = v, endValue, duration,
                Plugins.LerpColor, Plugins.AddColor);
        }
    }
}
