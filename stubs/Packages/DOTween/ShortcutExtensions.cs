// Stand-in for DOTween's DG.Tweening.ShortcutExtensions (package not available here).
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Takes no snapping argument, unlike DOTween's DOMove, so positions are never rounded to
        /// whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.position, v => target.position = v, endValue);
        }

        public static Tweener DOMoveZ(this Transform target, float endValue, float duration)
        {
            return To(target, duration, () => target.position.z, v =>
            {
                var position = target.position;
                position.z = v;
                target.position = position;
            }, endValue);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.localScale, v => target.localScale = v, endValue);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return To(target, duration, () => target.localScale.x, v =>
            {
                var scale = target.localScale;
                scale.x = v;
                target.localScale = scale;
            }, endValue);
        }

        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            return To(target, duration, () => target.color.a, v =>
            {
                var color = target.color;
                color.a = v;
                target.color = color;
            }, endValue);
        }

        /// <summary>
        /// Lacks DOTween's axis constraint and up vector arguments; the end rotation is worked out
        /// from the positions read when the tween starts.
        /// </summary>
        public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration)
        {
            Quaternion start = default;
            Quaternion end = default;
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                start = target.rotation;
                end = Quaternion.LookRotation(towards - target.position);
            }, p => target.rotation = p >= 1f ? end : Nlerp(start, end, p), null));
        }

        /// <summary>
        /// Has no complete argument, unlike DOTween, so killed tweens never jump to their end
        /// values or fire their completion callbacks.
        /// </summary>
        public static int DOKill(this Component target)
        {
            return DOTween.Kill(target);
        }

        private static Tweener To(UnityEngine.Object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
        {
            Vector3 start = default;
            return DOTween.Add(new Tweener(target, duration, () => start = get(),
                p => set(p >= 1f ? end : start + (end - start) * p), () => Vector3.Distance(start, end)));
        }

        private static Tweener To(UnityEngine.Object target, float duration, Func<float> get, Action<float> set, float end)
        {
            float start = 0f;
            return DOTween.Add(new Tweener(target, duration, () => start = get(),
                p => set(p >= 1f ? end : start + (end - start) * p), () => Math.Abs(end - start)));
        }

        private static Quaternion Nlerp(Quaternion a, Quaternion b, float p)
        {
            float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0f ? -1f : 1f;
            float x = a.x + (b.x * sign - a.x) * p;
            float y = a.y + (b.y * sign - a.y) * p;
            float z = a.z + (b.z * sign - a.z) * p;
            float w = a.w + (b.w * sign - a.w) * p;
            float n = MathF.Sqrt(x * x + y * y + z * z + w * w);
            return new Quaternion(x / n, y / n, z / n, w / n);
        }
    }
}
