/*
 * Raises Update on each Tick with the wall-clock time since the previous Tick. Start seeds
 * lastTick so the first interval counts from Start, and subclasses may override Start and Stop to
 * drive Tick.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace IxdaBex.Helper
{
    public abstract class GameLoop
    {
        public delegate void UpdateHandler(object sender, TimeSpan elapsed);
        public event UpdateHandler Update;

        protected DateTime lastTick;

        public void Tick()
        {
            DateTime currentTick = DateTime.Now;
            // DateTime.Now is wall-clock time, so a system clock change shows up in elapsed.
            TimeSpan elapsed = currentTick - lastTick;

            lastTick = currentTick;

            if (Update != null)
                Update(this, elapsed);
        }

        public virtual void Start()
        {
            lastTick = DateTime.Now;
        }

        public virtual void Stop()
        {
        }
    }
}
