// Stand-in for DOTween's DG.Tweening.Ease (package not available here).
namespace DG.Tweening
{
    public enum Ease
    {
        Linear = 1,
        OutQuad = 3
    }
}
