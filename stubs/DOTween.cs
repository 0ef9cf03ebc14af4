// Stand-in for DOTween: tweens move a value over scaled time in the engine's frames, and a sequence plays its tweens one after another.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class Tween
    {
        internal bool inSequence;
        bool killed, done, begun;
        readonly Func<float> get;
        readonly Action<float> set;
        readonly float to, seconds;
        float from, elapsed;

        protected Tween() => Engine.Later(Tick);

        internal Tween(Func<float> get, Action<float> set, float to, float seconds) : this()
        {
            this.get = get;
            this.set = set;
            this.to = to;
            this.seconds = seconds;
        }

        void Tick()
        {
            if (inSequence || killed) return;
            done = Step(Time.deltaTime);
            if (!done) Engine.Later(Tick);
        }

        /// <summary>
        /// The value moves in a straight line over time, unlike DOTween, whose default ease is
        /// OutQuad.
        /// </summary>
        internal virtual bool Step(float delta)
        {
            if (!begun) from = get();
            begun = true;
            elapsed += delta;
            set(from + (to - from) * Mathf.Min(1, elapsed / seconds));
            return elapsed >= seconds;
        }

        public void Kill() => killed = true;
        public bool IsPlaying() => !killed && !done;
    }

    public class Sequence : Tween
    {
        readonly Queue<Tween> tweens = new Queue<Tween>();

        public Sequence Append(Tween tween)
        {
            tween.inSequence = true;
            tweens.Enqueue(tween);
            return this;
        }

        internal override bool Step(float delta)
        {
            if (tweens.Count > 0 && tweens.Peek().Step(delta)) tweens.Dequeue();
            return tweens.Count == 0;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// All three axes start from the x scale alone, unlike DOTween, which tweens each axis from
        /// its own start.
        /// </summary>
        public static Tween DOScale(this Transform target, float to, float seconds) =>
            new Tween(() => target.localScale.x, v => target.localScale = new Vector3(v, v, v), to, seconds);

        public static Tween DOLocalMoveX(this Transform target, float to, float seconds) =>
            new Tween(() => target.localPosition.x, v => target.localPosition = new Vector3(v, target.localPosition.y, target.localPosition.z), to, seconds);
    }
}
