// Stand-in of the DOTween plug-in (DG.Tweening): tweens of a Transform that advance with the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear }

    public enum RotateMode { LocalAxisAdd }

    /// <summary>A running animation of a target over a duration, repeated loops times (-1 = endless).</summary>
    public class Tween
    {
        internal Transform target;
        internal float duration;
        internal Action<float> apply;
        internal Ease ease = Ease.Linear;
        internal int loops = 1;
        internal bool alive = true;

        private float _elapsed;
        private int _loopsDone;

        internal void Advance(float deltaTime)
        {
            if (target == null)
            {
                alive = false;
                return;
            }
            _elapsed += deltaTime;
            while (_elapsed >= duration)
            {
                _loopsDone++;
                if (duration <= 0 || (loops >= 0 && _loopsDone >= loops))
                {
                    apply(1);
                    alive = false;
                    return;
                }
                _elapsed -= duration;
            }
            apply(_elapsed / duration);
        }
    }

    public class Tweener : Tween
    {
    }

    /// <summary>The hidden object whose Update advances the live tweens.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        private static DOTweenComponent _instance;
        private static readonly List<Tween> _tweens = new List<Tween>();

        internal static Tweener Add(Transform target, float duration, Action<float> apply)
        {
            if (_instance == null)
            {
                _tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<DOTweenComponent>();
            }
            Tweener tween = new Tweener { target = target, duration = duration, apply = apply };
            _tweens.Add(tween);
            return tween;
        }

        void Update()
        {
            foreach (Tween tween in _tweens.ToArray())
            {
                if (tween.alive)
                {
                    tween.Advance(Time.deltaTime);
                }
            }
            _tweens.RemoveAll(t => !t.alive);
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>LocalAxisAdd: turns the local rotation by endValue (euler degrees).</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            // The mode argument is ignored and endValue is added straight to localEulerAngles,
            // whereas DOTween's LocalAxisAdd rotates about the object's local axes.
            Vector3 start = target.localEulerAngles;
            return DOTweenComponent.Add(target, duration, t => target.localEulerAngles = start + endValue * t);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float start = target.localPosition.y;
            return DOTweenComponent.Add(target, duration, t =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(p.x, start + (endValue - start) * t, p.z);
            });
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// The ease is only stored, since Advance always interpolates linearly, whereas DOTween
        /// shapes progress by the chosen ease, with OutQuad as its default.
        /// </summary>
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }

        public static T SetLoops<T>(this T tween, int loops) where T : Tween
        {
            tween.loops = loops;
            return tween;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Stops the tween (complete = jump to its end first); null does nothing.</summary>
        public static void Kill(this Tween tween, bool complete = false)
        {
            if (tween == null || !tween.alive)
            {
                return;
            }
            if (complete && tween.target != null)
            {
                tween.apply(1);
            }
            tween.alive = false;
        }
    }
}
