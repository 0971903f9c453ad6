// Small working replacement for DOTween (DG.Tweening), written from its callers in src/: tweens of
// a Transform, Rigidbody or CanvasGroup, sequences, two eases, yoyo loops and DOKill. Running tweens
// advance once a frame, by game time, from the Update of a hidden GameObject.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InBack
    }

    public enum LoopType
    {
        Yoyo
    }

    public class Tween
    {
        internal readonly object target;
        internal float duration, delay, elapsed;
        int loops = 1;
        bool over;
        Ease ease = Ease.Linear;
        // Reads the start value on the first update and gives the setter for an eased progress.
        readonly Func<Action<float>> begin;
        Action<float> set;
        Action onComplete;

        internal Tween(object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
        }

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tween SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        // -1 loops without end; each loop of a yoyo goes the other way.
        public Tween SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            return this;
        }

        public Tween OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        // Sets the tween to its time since it was started; true once it is over.
        internal virtual bool Goto(float time)
        {
            elapsed = time;
            if (over || target is UnityEngine.Object o && o == null)
            {
                return over = true;
            }
            if (time < delay)
            {
                return false;
            }
            set ??= begin();
            float t = duration > 0 ? (time - delay) / duration : 1;
            if (loops >= 0 && t >= loops)
            {
                set(1);
                over = true;
                try
                {
                    onComplete?.Invoke();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
                return true;
            }
            int loop = (int)t;
            float p = loop % 2 == 0 ? t - loop : 1 - (t - loop);
            set(ease == Ease.InBack ? p * p * (2.70158f * p - 1.70158f) : p);
            return false;
        }
    }

    public class Sequence : Tween
    {
        readonly List<(Tween tween, float start)> tweens = new List<(Tween, float)>();
        float lastStart;

        internal Sequence() : base(null, 0, null)
        {
        }

        // After everything so far.
        public Sequence Append(Tween tween)
        {
            lastStart = duration;
            return Insert(tween, duration);
        }

        // Beside the last appended tween.
        public Sequence Join(Tween tween) => Insert(tween, lastStart);

        // The tween is the sequence's alone from now on.
        Sequence Insert(Tween tween, float start)
        {
            DOTween.running.Remove(tween);
            tweens.Add((tween, start));
            duration = Math.Max(duration, start + tween.delay + tween.duration);
            return this;
        }

        internal override bool Goto(float time)
        {
            elapsed = time;
            bool over = true;
            foreach (var (tween, start) in tweens)
            {
                over &= time >= start && tween.Goto(time - start);
            }
            return over;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> running = new List<Tween>();
        static GameObject host;

        public static Sequence Sequence() => Run(new Sequence());

        internal static T Run<T>(T tween) where T : Tween
        {
            // A new scene gets a new host; what ran in the old one is gone with it.
            if (host == null)
            {
                running.Clear();
                host = new GameObject("[DOTween]");
                host.AddComponent<DOTweenHost>();
            }
            running.Add(tween);
            return tween;
        }

        internal static Tween To(object target, float duration, Func<Vector3> get, Action<Vector3> apply, Vector3 end) =>
            Run(new Tween(target, duration, () =>
            {
                var start = get();
                return e => apply(e == 1 ? end : start + (end - start) * e);
            }));
    }

    class DOTweenHost : MonoBehaviour
    {
        void Update()
        {
            foreach (var tween in DOTween.running.ToArray())
            {
                if (DOTween.running.Contains(tween) && tween.Goto(tween.elapsed + Time.deltaTime))
                {
                    DOTween.running.Remove(tween);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration) =>
            DOTween.To(target, duration, () => target.position, v => target.position = v, endValue);

        public static Tween DOMoveZ(this Transform target, float endValue, float duration) =>
            DOTween.To(target, duration, () => new Vector3(0, 0, target.position.z), v =>
            {
                var position = target.position;
                position.z = v.z;
                target.position = position;
            }, new Vector3(0, 0, endValue));

        public static Tween DORotate(this Transform target, Vector3 endValue, float duration) =>
            DOTween.To(target, duration, () => target.rotation.eulerAngles, v => target.rotation = Quaternion.Euler(v), endValue);

        public static Tween DOScale(this Transform target, float endValue, float duration) =>
            DOTween.To(target, duration, () => target.localScale, v => target.localScale = v, Vector3.one * endValue);

        public static Tween DORotate(this Rigidbody target, Vector3 endValue, float duration) =>
            DOTween.To(target, duration, () => target.rotation.eulerAngles, v => target.rotation = Quaternion.Euler(v), endValue);

        public static Tween DOFade(this CanvasGroup target, float endValue, float duration) =>
            DOTween.To(target, duration, () => new Vector3(target.alpha, 0, 0), v => target.alpha = v.x, new Vector3(endValue, 0, 0));

        // Kills the running tweens started on this object; a tween inside a sequence is the
        // sequence's alone.
        public static void DOKill(this Component target) => DOTween.running.RemoveAll(t => ReferenceEquals(t.target, target));
    }
}
