/*
 * Holds fixed game text in one shared instance: victory and defeat strings and a description for
 * each target command type, looked up by the type's integer value. The instance is made on the
 * first read of Instance, which fills the description table.
 */
using IxdaBex.Commands;

namespace IxdaBex.Images
{
    /// <summary>
    /// store all the text used in the game
    /// </summary>
    public class MyText
    {
        public string victory = "Victory";
        public string victory_Full = "Victory";
        public string defeat = "Defeat";
        public string defeat_Full = "You Failed to Achieve Victory";

        private string[] targetCmdDesc;
        private static MyText instance;
        private MyText()
        {
            // Nine slots indexed by the command type's integer value; eight are filled below, and
            // any slot left empty returns null from getTargetCmdDesc.
            targetCmdDesc = new string[9];
            targetCmdDesc[(int)ITargetCmd.TargetCmdType.Move] = "Commands the unit to move to target.  If the target is another unit, the unit will follow it, until it dies.";
            targetCmdDesc[(int)ITargetCmd.TargetCmdType.Attack] = "Commands the unit to move towards target while attacking any enemy he encounters.  If the target is another unit, the unit will chase it while ignoring every other enemy";
            targetCmdDesc[(int)ITargetCmd.TargetCmdType.Repair] = "Repair building, cost some resources";

            targetCmdDesc[(int)ITargetCmd.TargetCmdType.Gather] = "Get gold from gold mines or wood from trees";
            targetCmdDesc[(int)ITargetCmd.TargetCmdType.Return] = "Return the resource to the nearest hall";

            targetCmdDesc[(int)ITargetCmd.TargetCmdType.Patrol] = "Continuously move from one point to the other, will attack enemies on sight";

            targetCmdDesc[(int)ITargetCmd.TargetCmdType.RallyPoint] = "Set the building's rally point.  Newly built unit will go to the rally point";
            targetCmdDesc[(int)ITargetCmd.TargetCmdType.Build] = "Open menu of available buildings";
        }

        public static MyText Instance
        {
            get
            {
                // Created on first access and reused afterwards.
                if (instance == null)
                {
                    instance = new MyText();
                }
                return instance;
            }
        }

        public string getTargetCmdDesc(ITargetCmd.TargetCmdType cmdEnum)
        {
            // A type whose integer value falls outside the nine slots throws
            // IndexOutOfRangeException.
            return targetCmdDesc[(int)cmdEnum];
        }
    }
}
