// Stand-in for DOTween's DG.Tweening.Tween (package not available here).
namespace DG.Tweening
{
    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal int loops = 1;
        internal bool speedBased;
        internal bool unscaled;
        internal bool nested;
        internal bool started;
        internal bool killed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onStart;
        internal TweenCallback onComplete;
        private float _elapsed;
        private int _loop;

        internal bool TargetDestroyed => (object)target != null && target == null;

        internal virtual void Startup()
        {
        }

        internal abstract void Goto(float time);

        internal virtual void Rewind()
        {
        }

        internal void Begin()
        {
            started = true;
            Startup();
            onStart?.Invoke();
        }

        // Advances a playing tween by dt; false once it has completed or was killed.
        internal bool Step(float dt)
        {
            if (killed || TargetDestroyed)
            {
                return false;
            }
            if (!started)
            {
                Begin();
            }
            _elapsed += dt;
            if (loops >= 0 && _elapsed >= duration * loops)
            {
                Goto(duration);
                if (!killed)
                {
                    onComplete?.Invoke();
                }
                return false;
            }
            if (duration <= 0f)
            {
                Goto(0f);
                return !killed;
            }
            int loop = (int)(_elapsed / duration);
            while (_loop < loop && !killed)
            {
                Goto(duration);
                Rewind();
                _loop++;
            }
            Goto(_elapsed - loop * duration);
            return !killed;
        }
    }
}
