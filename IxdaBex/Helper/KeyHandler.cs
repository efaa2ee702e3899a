using System.Windows;
using System.Windows.Input;
using IxdaBex.Commands;

namespace IxdaBex.Helper
{
    /// <summary>
    /// Keys pressed on the parent and not yet released or cleared. A held key counts once: the
    /// repeats sent while it stays down are ignored, so a cleared key stays cleared until it is
    /// pressed again. The right Shift and Ctrl are stored as the left ones. One flag per Key
    /// value, so the worker loop can read while the UI thread writes.
    /// </summary>
    public class KeyHandler
    {
        private bool[] pressedKeys = new bool[256];

        /// <summary>
        /// Listens on the parent's window, which gets every key (handled ones too, like Tab and the
        /// arrows) even when nothing inside the parent has focus, as Silverlight's root did.
        /// </summary>
        public KeyHandler(FrameworkElement parent)
        {
            parent.Loaded += delegate
            {
                Window window = Window.GetWindow(parent);
                window.AddHandler(Keyboard.KeyDownEvent, new KeyEventHandler(parent_KeyDown), true);
                window.AddHandler(Keyboard.KeyUpEvent, new KeyEventHandler(parent_KeyUp), true);
            };
        }

        void parent_KeyDown(object sender, KeyEventArgs e)
        {
            if (!e.IsRepeat)
            {
                pressedKeys[(int)getKey(e.Key)] = true;
            }
        }

        void parent_KeyUp(object sender, KeyEventArgs e)
        {
            pressedKeys[(int)getKey(e.Key)] = false;
            // Releasing Shift ends the orders it queued, as a click without Shift does.
            if (getKey(e.Key) == Key.LeftShift && ITargetCmd.shiftCount > 0)
            {
                ITargetCmd.Cancel();
            }
        }

        private static Key getKey(Key key)
        {
            switch (key)
            {
                case Key.RightShift: return Key.LeftShift;
                case Key.RightCtrl: return Key.LeftCtrl;
                default: return key;
            }
        }

        public bool IsKeyPressed(Key key)
        {
            return pressedKeys[(int)key];
        }

        public void ClearKeyPresses(Key key)
        {
            pressedKeys[(int)key] = false;
        }
    }
}
