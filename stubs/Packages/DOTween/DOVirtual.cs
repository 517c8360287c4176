// Stand-in for DOTween's DG.Tweening.DOVirtual (package not available here).
namespace DG.Tweening
{
    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var sequence = DOTween.Sequence().AppendInterval(delay).Add(delay, null, callback);
            sequence.unscaled = ignoreTimeScale;
            return sequence;
        }

        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            return DOTween.Add(new Tweener(null, duration, null,
                p => onVirtualUpdate(p >= 1f ? to : from + (to - from) * p), () => System.Math.Abs(to - from)));
        }
    }
}
