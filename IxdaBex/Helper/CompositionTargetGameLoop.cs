/*
 * Calls GameLoop's Tick once for each frame WPF renders, by subscribing to
 * CompositionTarget.Rendering in Start and unsubscribing in Stop.
 */
using System;
using System.Windows.Media;

namespace IxdaBex.Helper
{
    public class CompositionTargetGameLoop : GameLoop
    {
        public CompositionTargetGameLoop()
        {
        }

        private void CompositionTarget_Rendering(object sender, EventArgs e)
        {
            Tick();
        }

        public override void Start()
        {
            CompositionTarget.Rendering += new EventHandler(CompositionTarget_Rendering);
            base.Start();
        }

        public override void Stop()
        {
            // A new delegate instance still unsubscribes, because C# delegates compare equal when
            // their target and method match.
            CompositionTarget.Rendering -= new EventHandler(CompositionTarget_Rendering);
            base.Stop();
        }
    }
}
