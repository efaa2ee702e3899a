/*
 * Fades an element's opacity between two values over a set duration, optionally back and forth,
 * for a number of runs. Each instance registers itself in a shared static list on construction.
 * FullAsyncUpdate advances the timing of every instance by BattleController.async_ms, and
 * FullUpdate writes the computed opacity to the element and deactivates finished runs. Start
 * rewinds an animation; Remove or ReInit takes it out of the list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using IxdaBex.Models;

namespace IxdaBex.Helper
{
    public class OpacityAnimation
    {
        public delegate void CompleteHandler();
        public event CompleteHandler Completed;

        static List<OpacityAnimation> opacityAnimations = new List<OpacityAnimation>();
        double time;
        protected bool isActive = false;
        UIElement model;
        float from, to;
        double duration;
        bool reverse;
        bool isReverse;
        int repeat;
        int repeat_count;

        protected float opacity;

        /// <summary>
        /// The public constructor adds the element to fade; OpacityAnimation2 uses the protected
        /// one and supplies its own target.
        /// </summary>
        public OpacityAnimation(UIElement model, float from, float to, double duration, bool reverse, int repeat) : this(from, to, duration, reverse, repeat)
        {
            this.model = model;
        }
        protected OpacityAnimation(float from, float to, double duration, bool reverse, int repeat)
        {
            this.from = from;
            this.to = to;
            this.duration = duration;

            this.repeat = repeat;
            // With reverse on, each direction counts as one repeat, so repeat 1 becomes two legs:
            // out and back.
            if (reverse) this.repeat *= 2;
            this.reverse = reverse;

            this.time = duration;
            opacityAnimations.Add(this);
        }

        private void AsyncUpdate()
        {
            if (isActive && repeat_count < repeat)
            {
                time -= BattleController.async_ms;
                // time runs down from duration. Forward legs go from toward to, reverse legs go to
                // toward from. For example, from 0, to 1, duration 500 and 100 ms elapsed give
                // time 400 and forward opacity 1 - 0.8 = 0.2.
                if (isReverse) opacity = from + (to - from) * (float)(time / duration);
                else opacity = to - (to - from) * (float)(time / duration);
                if (time < 0)
                {
                    // Adding duration back carries the overshoot into the next leg instead of
                    // dropping it.
                    time += duration;
                    if (reverse) isReverse = !isReverse;
                    repeat_count++;
                    if (repeat_count >= repeat)
                    {
                        // The run ends on its end value, which Update writes before it stops.
                        opacity = reverse ? from : to;
                        if (Completed != null) Completed();
                    }
                }

            }
        }
        /// <summary>
        /// Skips the write when the value is unchanged.
        /// </summary>
        protected virtual void Update()
        {
            if (isActive && model.Opacity != opacity)
            {
                model.Opacity = opacity;
            }
        }

        public void Start()
        {
            isActive = true;
            time = duration;
            repeat_count = 0;
            this.isReverse = false;
        }
        public void Stop()
        {
            isActive = false;
        }
        public void Remove()
        {
            opacityAnimations.Remove(this);
        }

        /// <summary>
        /// Iterates a copy, so Completed handlers or other callers may add or remove animations
        /// during the pass.
        /// </summary>
        public static void FullAsyncUpdate()
        {
            foreach (OpacityAnimation opacityAnimation in opacityAnimations.ToArray())
            {
                opacityAnimation.AsyncUpdate();
            }
        }

        public static void FullUpdate()
        {
            foreach (OpacityAnimation opacityAnimation in opacityAnimations.ToArray())
            {
                opacityAnimation.Update();
                // Deactivation happens here, after the final opacity is written, so the end value
                // always reaches the element.
                if (opacityAnimation.repeat_count >= opacityAnimation.repeat) opacityAnimation.isActive = false;
            }
           
        }
        public static void ReInit()
        {
            opacityAnimations.Clear();
        }
    }
    public class OpacityAnimation2 : OpacityAnimation
    {
        /// <summary>
        /// The base model stays unset for this subclass. The override below writes to this
        /// ImageModel instead.
        /// </summary>
        ImageModel model;
        public OpacityAnimation2(ImageModel model, float from, float to, double duration, bool reverse, int repeat) : base(from, to, duration, reverse, repeat)
        {
            this.model = model;
        }
        protected override void Update()
        {
            if (isActive && model.Opacity != opacity)
            {
                model.Opacity = opacity;
            }
        }
    }
}
