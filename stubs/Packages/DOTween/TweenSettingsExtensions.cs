// Stand-in for DOTween's DG.Tweening.TweenSettingsExtensions (package not available here).
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null)
            {
                t.ease = ease;
            }
            return t;
        }

        /// <summary>
        /// Takes no loop type, unlike DOTween, so every loop restarts from the beginning; as in
        /// DOTween, the call has no effect once the tween has started.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null && !t.started)
            {
                t.loops = loops;
            }
            return t;
        }

        public static T SetSpeedBased<T>(this T t, bool isSpeedBased) where T : Tween
        {
            if (t != null && !t.started)
            {
                t.speedBased = isSpeedBased;
            }
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onStart = action;
            }
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onComplete = action;
            }
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            return s != null && t != null ? s.Add(s.duration, t, null) : s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            return s != null && t != null ? s.Add(s.LastAt, t, null) : s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (s != null)
            {
                s.duration += interval;
            }
            return s;
        }
    }
}
