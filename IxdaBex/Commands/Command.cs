using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using IxdaBex.Helper;
using IxdaBex.Players;
using IxdaBex.Sprites;
using IxdaBex.Images;

namespace IxdaBex.Commands {
    /// <summary>
    /// A button in the command area. It supplies click and hover handlers, a hotkey, an icon and an
    /// enabled state.
    /// </summary>
    public interface Command {

        //Remove if the CMD was sprite bound, people will asume when teh user removes the lifeobject that this will remove it too, but no.
        void Remove(Player player);
        /// <summary>
        /// This is applied per unit. The int is the command's index in the unit's queue.
        /// </summary>
        void Process(Unit u, int i);
        void Click_Event();
        void MouseEnter_Event();
        bool isEnable();
        int getPos();
        Key getHotkey();
        BitmapImage getIcon();
        bool isAutocast();
        bool isLike(ITargetCmd cmd);
    }
}
