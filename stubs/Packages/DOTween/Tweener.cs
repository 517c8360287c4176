// Stand-in for DOTween's DG.Tweening.Tweener (package not available here).
using System;

namespace DG.Tweening
{
    public class Tweener : Tween
    {
        private readonly Action _capture;
        private readonly Action<float> _apply;
        private readonly Func<float> _distance;

        // capture reads the start value, apply(p) writes start..end (p == 1 is exactly the end value).
        internal Tweener(UnityEngine.Object target, float duration, Action capture, Action<float> apply, Func<float> distance)
        {
            this.target = target;
            this.duration = duration;
            _capture = capture;
            _apply = apply;
            _distance = distance;
        }

        internal override void Startup()
        {
            _capture?.Invoke();
            if (speedBased && !nested && _distance != null)
            {
                duration = duration > 0f ? _distance() / duration : 0f;
            }
        }

        internal override void Goto(float time)
        {
            float p = duration > 0f ? Math.Clamp(time / duration, 0f, 1f) : 1f;
            _apply(p >= 1f || ease == Ease.Linear ? p : p * (2f - p));
        }
    }
}
