// Tween stand-in (replaces DOTween): tweens and sequences, moved along by the hidden DOTweenComponent on the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate void TweenCallback<in T>(T value);

    public enum Ease
    {
        Unset,
        Linear,
        InBack,
        OutBack,
        OutBounce
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public abstract class Tween
    {
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal TweenCallback onComplete;
        internal bool inSequence;
        internal bool killed;
        private bool playing = true;
        private bool started;
        private bool completed;
        private float elapsed;

        protected Tween()
        {
            DOTweenComponent.Instance.Add(this);
        }

        internal abstract float Duration { get; }

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : delay + Duration * loops;

        internal bool Finished => killed || completed;

        internal virtual void Startup()
        {
        }

        internal abstract void Render(float time);

        internal void Advance(float deltaTime)
        {
            if (playing && !Finished)
            {
                Goto(elapsed + deltaTime);
            }
        }

        internal void Goto(float time)
        {
            if (Finished)
            {
                return;
            }
            elapsed = time;
            var t = time - delay;
            if (t < 0f)
            {
                return;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            var done = Duration <= 0f || (loops >= 0 && t >= Duration * loops);
            float local;
            if (done)
            {
                local = loopType == LoopType.Yoyo && loops % 2 == 0 ? 0f : Duration;
            }
            else
            {
                var loop = (int)(t / Duration);
                local = t - loop * Duration;
                if (loopType == LoopType.Yoyo && loop % 2 == 1)
                {
                    local = Duration - local;
                }
            }
            Render(local);
            if (done && !killed)
            {
                completed = true;
                playing = false;
                onComplete?.Invoke();
                if (!inSequence)
                {
                    KillTween();
                }
            }
        }

        internal void KillTween(bool complete = false)
        {
            if (killed)
            {
                return;
            }
            if (complete && !float.IsInfinity(FullDuration))
            {
                Goto(FullDuration);
            }
            killed = true;
            OnKilled();
        }

        internal virtual void OnKilled()
        {
        }

        public void Play()
        {
            playing = true;
        }

        public void Pause()
        {
            playing = false;
        }

        public void Rewind()
        {
            if (killed)
            {
                return;
            }
            elapsed = 0f;
            completed = false;
            playing = false;
            if (started)
            {
                RewindChildren();
                Render(0f);
            }
        }

        internal virtual void RewindChildren()
        {
        }

        public bool IsPlaying()
        {
            return playing && !Finished;
        }

        public YieldInstruction WaitForCompletion()
        {
            return DOTweenComponent.Instance.StartCoroutine(WaitRoutine());
        }

        private IEnumerator WaitRoutine()
        {
            while (!Finished)
            {
                yield return null;
            }
        }
    }

    public sealed class Tweener : Tween
    {
        private readonly UnityEngine.Object target;
        private readonly float duration;
        private readonly Func<Action<float>> setup;
        private Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> setup)
        {
            this.target = target;
            this.duration = duration;
            this.setup = setup;
        }

        internal override float Duration => duration;

        internal override void Startup()
        {
            if (!TargetLost())
            {
                apply = setup();
            }
        }

        internal override void Render(float time)
        {
            if (TargetLost())
            {
                KillTween();
                return;
            }
            apply?.Invoke(duration > 0f ? time / duration : 1f);
        }

        private bool TargetLost()
        {
            return target is not null && target == null;
        }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<(float at, Tween tween, TweenCallback callback)> items = new List<(float, Tween, TweenCallback)>();
        private readonly HashSet<int> fired = new HashSet<int>();
        private float duration;
        private float lastStart;

        internal override float Duration => duration;

        public Sequence Append(Tween tween)
        {
            return Insert(duration, tween);
        }

        public Sequence Join(Tween tween)
        {
            return Insert(lastStart, tween);
        }

        public Sequence Insert(float atPosition, Tween tween)
        {
            tween.inSequence = true;
            items.Add((atPosition, tween, null));
            lastStart = atPosition;
            duration = Math.Max(duration, atPosition + tween.FullDuration);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add((duration, null, callback));
            return this;
        }

        /// <summary>
        /// Children that have completed ignore later Goto calls, and each callback fires at most
        /// once, until Rewind resets both. With more than one loop, a sequence therefore plays its
        /// content only in the first loop and then holds the end state. DOTween replays its tweens
        /// and callbacks on every loop.
        /// </summary>
        internal override void Render(float time)
        {
            for (var i = 0; i < items.Count; i++)
            {
                var item = items[i];
                if (time < item.at)
                {
                    continue;
                }
                if (item.tween != null)
                {
                    item.tween.Goto(time - item.at);
                }
                else if (fired.Add(i))
                {
                    item.callback?.Invoke();
                }
            }
        }

        internal override void RewindChildren()
        {
            fired.Clear();
            for (var i = items.Count - 1; i >= 0; i--)
            {
                items[i].tween?.Rewind();
            }
        }

        internal override void OnKilled()
        {
            foreach (var item in items)
            {
                item.tween?.Kill();
            }
        }
    }
}
