/*
 * Handles targeted commands and right-clicks on the main map and the minimap. The static staticCmd
 * holds the command that is waiting for a target, and Cancel or RightClickCancel clears it. A
 * right-click first cancels any pending command and does nothing more. Otherwise it issues Move
 * when the main selection is a unit, or RallyPoint when it is not.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using IxdaBex.DashBoard;
using IxdaBex.Helper;
using IxdaBex.Sprites;
using IxdaBex.Logic;
using IxdaBex.Mouse;


namespace IxdaBex.Commands
{
    public class ITargetCmd
    {
        public enum TargetCmdType :int
        {
            Move = 0,
            Attack,
            Patrol,
            Repair,
            Gather,
            Return,
            RallyPoint,
            Build,
            Spell
        }

        public ITargetCmd.TargetCmdType cmdType;
        public Target target;

        /// <summary>
        /// The pending targeted command; null means none. Cancel resets it together with
        /// shiftCount.
        /// </summary>
        public static ITargetCmd staticCmd;
        public static int shiftCount=0;

        public virtual void SetTarget(Target target)
        {
        }

        public virtual void GiveCmd()
        {
        }

        /// <summary>
        /// Restores the default cursor and the command panel for the main selected sprite, then
        /// clears all pending state.
        /// </summary>
        public static void Cancel()
        {
            BattleController.ccursor.DefaultMouse();
            BattleController.dashboard.cmdArea.setType(MainSprite.getCmdAreaObj());
            staticCmd = null;
            shiftCount = 0;
        }

        public static bool RightClickCancel()
        {
            if (staticCmd != null)
            {
                // Read before Cancel, because Cancel sets staticCmd to null. A cancelled build
                // command returns the panel to the build choices rather than the main sprite's
                // panel.
                bool wasBuildCmd = staticCmd is BuildCmd;
                Cancel();
                if (wasBuildCmd)
                {
                    BattleController.dashboard.cmdArea.setType(IxdaBex.DashBoard.CmdAreaObj.BuildChoice);
                }
                return true;
            }
            return false;
        }

        public static void MapControl_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            //mouse right up
            if (RightClickCancel())
                return;
            // The position is relative to the map image, so it is already in map coordinates.
            Point mouse = e.GetPosition(BattleController.mapControl.mapImage);
            PointClickAnimation.instance.SetPosition(mouse);



            // With nothing selected, the click only moves the click animation.
            if (!MainSprite.isNull())
            {
                if (MainSprite.isUnit())
                    new TargetCmd(TargetCmdType.Move, mouse).GiveCmd();
                else new TargetCmd(TargetCmdType.RallyPoint, mouse).GiveCmd();
            }
        }

        public static void MiniMap_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            //mouse right up
            if (RightClickCancel())
                return;
            Point mouse = e.GetPosition(BattleController.dashboard.minimap.mapImage);
            // Scales minimap pixels to map coordinates. For example, a click at (10, 20) with
            // MiniMod 4 becomes (40, 80).
            mouse.X *= BattleController.map.MiniMod;
            mouse.Y *= BattleController.map.MiniMod;
            PointClickAnimation.instance.SetPosition(mouse);


            if (!MainSprite.isNull())
            {
                if (MainSprite.isUnit())
                    new TargetCmd(TargetCmdType.Move, mouse).GiveCmd();
                else new TargetCmd(TargetCmdType.RallyPoint, mouse).GiveCmd();
            }
        }
    }
}
