// Stand-in for DOTween's DG.Tweening.DOTween (package not available here).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTween
    {
        private static readonly List<Tween> _tweens = new List<Tween>();
        private static DOTweenComponent _runner;

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            if (_runner == null)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                _runner = go.AddComponent<DOTweenComponent>();
            }
            _tweens.Add(tween);
            return tween;
        }

        internal static void Remove(Tween tween)
        {
            _tweens.Remove(tween);
        }

        /// <summary>
        /// Matches tweens only by their target object, unlike DOTween, which also matches ids set
        /// with SetId; flagged tweens leave the list only on the next update.
        /// </summary>
        internal static int Kill(object target)
        {
            int count = 0;
            foreach (var tween in _tweens)
            {
                if (!tween.killed && ReferenceEquals(tween.target, target))
                {
                    tween.killed = true;
                    count++;
                }
            }
            return count;
        }

        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            foreach (var tween in _tweens.ToArray())
            {
                bool playing;
                try
                {
                    playing = tween.Step(tween.unscaled ? unscaledDeltaTime : deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    playing = false;
                }
                if (!playing)
                {
                    _tweens.Remove(tween);
                }
            }
        }

        internal static void Clear(DOTweenComponent runner)
        {
            if (ReferenceEquals(_runner, runner))
            {
                _tweens.Clear();
                _runner = null;
            }
        }
    }
}
