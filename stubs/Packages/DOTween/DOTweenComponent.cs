// Stand-in for DOTween's hidden DG.Tweening.Core.DOTweenComponent that drives all tweens (package not available here).
using UnityEngine;

namespace DG.Tweening
{
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(Time.deltaTime, Time.unscaledDeltaTime);
        }

        private void OnDestroy()
        {
            DOTween.Clear(this);
        }
    }
}
