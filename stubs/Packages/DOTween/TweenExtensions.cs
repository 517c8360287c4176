// Stand-in for DOTween's DG.Tweening.TweenExtensions (package not available here).
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static void Kill(this Tween t)
        {
            if (t != null)
            {
                t.killed = true;
            }
        }
    }
}
