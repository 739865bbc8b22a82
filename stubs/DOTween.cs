// Stand-in for DOTween (DG.Tweening), a tweening package: a tween reaches its end value at once, as
// nothing is drawn here, and an animation only marks itself played.
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
    }

    public static class TweenShortcuts
    {
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            target.localEulerAngles = endValue;
            return new Tweener();
        }
    }

    public class DOTweenAnimation : MonoBehaviour
    {
        public bool played;

        public void DOPlay()
        {
            played = true;
        }
    }
}
