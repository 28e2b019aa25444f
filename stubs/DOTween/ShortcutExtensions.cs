// Stand-in for DOTween's Transform shortcut DOLocalMoveZ: moves the local z to endValue in a straight
// line over duration seconds of game time, at once when duration is 0.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static void DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping)
        {
            if (snapping)
            {
                endValue = (float)System.Math.Round(endValue);
            }
            float startValue = target.localPosition.z;
            float startTime = Time.time;
            System.Func<bool> step = () =>
            {
                float done = duration <= 0 ? 1 : Mathf.Clamp((Time.time - startTime) / duration, 0, 1);
                Vector3 position = target.localPosition;
                target.localPosition = new Vector3(position.x, position.y, startValue + (endValue - startValue) * done);
                return done < 1;
            };
            if (step())
            {
                Engine.AddFrameTask(step);
            }
        }
    }
}
