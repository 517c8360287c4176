// Stand-in for DOTween's DG.Tweening.Sequence (package not available here).
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float At;
            public Tween Tween;
            public TweenCallback Callback;
            public bool Done;
        }

        private readonly List<Item> _items = new List<Item>();
        internal float LastAt { get; private set; }

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal Sequence Add(float at, Tween tween, TweenCallback callback)
        {
            if (tween != null)
            {
                tween.nested = true;
                DOTween.Remove(tween);
                LastAt = at;
            }
            _items.Add(new Item { At = at, Tween = tween, Callback = callback });
            float end = at + (tween != null ? tween.duration : 0f);
            if (end > duration)
            {
                duration = end;
            }
            return this;
        }

        /// <summary>
        /// Each nested tween runs once over its own duration, and its loops setting is ignored,
        /// unlike DOTween. The sequence's own ease is never applied, unlike DOTween, where SetEase
        /// on a sequence eases its whole timeline.
        /// </summary>
        internal override void Goto(float time)
        {
            foreach (var item in _items)
            {
                if (killed)
                {
                    return;
                }
                if (time < item.At)
                {
                    continue;
                }
                var tween = item.Tween;
                if (tween == null)
                {
                    if (!item.Done)
                    {
                        item.Done = true;
                        item.Callback?.Invoke();
                    }
                    continue;
                }
                if (tween.killed || tween.TargetDestroyed)
                {
                    continue;
                }
                if (!tween.started)
                {
                    tween.Begin();
                }
                float local = time - item.At;
                tween.Goto(local < tween.duration ? local : tween.duration);
                if (local >= tween.duration && !item.Done)
                {
                    item.Done = true;
                    tween.onComplete?.Invoke();
                }
            }
        }

        internal override void Rewind()
        {
            for (int i = _items.Count - 1; i >= 0; i--)
            {
                _items[i].Done = false;
                if (_items[i].Tween != null && _items[i].Tween.started && !_items[i].Tween.TargetDestroyed)
                {
                    _items[i].Tween.Goto(0f);
                }
            }
        }
    }
}
