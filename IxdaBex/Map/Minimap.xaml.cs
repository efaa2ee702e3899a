/*
 * Lets the minimap scroll the main map or supply a target for a pending command, and removes
 * sprite elements from it later on request. Pressing the left button with no pending command hooks
 * MouseMove so that dragging keeps moving the main map's view, and the first move is applied at
 * once. Releasing the left button unhooks the drag. If a command is pending, release either
 * cancels a Build command or sends the click, scaled to map coordinates, as the target. Remove
 * only queues elements, and Update takes them out of spriteArea; Init empties the queue.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using IxdaBex.Commands;
using IxdaBex.Helper;
using IxdaBex.Mouse;
using IxdaBex.Images;
using System.Xml.Linq;
using IxdaBex.Map;

namespace IxdaBex.Map
{
    public partial class Minimap : Canvas
    {
        /// <summary>
        /// Elements queued by Remove; they stay in spriteArea until the next Update.
        /// </summary>
        List<UIElement> toRemove = new List<UIElement>();

        public Minimap()
        {
            InitializeComponent();

            MouseRightButtonUp += ITargetCmd.MiniMap_MouseRightButtonUp;
            MouseLeftButtonUp += LayoutRoot_MouseLeftButtonUp;
            MouseLeftButtonDown += LayoutRoot_MouseLeftButtonDown;
        }

        #region map

        private void LayoutRoot_MouseMove(object sender, MouseEventArgs e)
        {
            Point pos = e.GetPosition(mapImage);
            // Subtracting half the vision rectangle puts the cursor at the rectangle's centre.
            // After scaling, the value is negated into the map offset: with MiniMod 10, cursor
            // (50,40) and a 20x10 rectangle give (40,35), then (400,350), so mapX=-400 and
            // mapY=-350.
            pos -= new Helper.Vector(rectVision.Width / 2, rectVision.Height / 2);
            pos.X *= BattleController.map.MiniMod;
            pos.Y *= BattleController.map.MiniMod;
            BattleController.mapControl.mapX.value = (int)-pos.X;
            BattleController.mapControl.mapY.value = (int)-pos.Y;
            BattleController.mapControl.updateMapArea();
        }

        private void LayoutRoot_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Unhooking runs even when no drag was started, because removing a handler that is not
            // attached does nothing.
            MouseMove -= LayoutRoot_MouseMove;
            if (ITargetCmd.staticCmd != null)
            {
                // Build commands cannot be placed from the minimap, so releasing over it cancels
                // them.
                if (ITargetCmd.staticCmd.cmdType == ITargetCmd.TargetCmdType.Build)
                {
                    ITargetCmd.RightClickCancel();
                }
                else
                {
                    // Unlike dragging, the raw click point is scaled with no half-rectangle
                    // offset.
                    Point targetPos = e.GetPosition(mapImage);
                    targetPos.X *= BattleController.map.MiniMod;
                    targetPos.Y *= BattleController.map.MiniMod;
                    ITargetCmd.staticCmd.SetTarget(targetPos);
                    PointClickAnimation.instance.SetPosition(targetPos);
                }
            }
        }

        void LayoutRoot_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (ITargetCmd.staticCmd == null)
            {
                // Removing the handler before adding it keeps repeated presses from attaching it
                // twice.
                MouseMove -= LayoutRoot_MouseMove;
                MouseMove += LayoutRoot_MouseMove;
                // Called once directly so that a click without any movement still moves the view.
                LayoutRoot_MouseMove(sender, e);
            }
        }

        #endregion

        public void Remove(UIElement uielem)
        {
            toRemove.Add(uielem);
        }

        public void Update()
        {
            // The loop walks over a copy because toRemove shrinks inside it.
            foreach (UIElement uielem in new List<UIElement>(toRemove))
            {
                spriteArea.Children.Remove(uielem);
                toRemove.Remove(uielem);
            }
        }

        public void Init()
        {
            toRemove.Clear();
        }
    }
}
