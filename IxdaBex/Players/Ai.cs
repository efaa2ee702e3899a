/*
 * A computer player that adds an optional per-update callback to Player's work. It also keeps, for
 * each sprite type id, a list of positions planned for future buildings. Its victory check ends
 * the battle with Result(false) once player A has no buildings left.
 */
using System.Collections.Generic;
using System.Windows;
using IxdaBex.Sprites;

using IxdaBex.Logic;

namespace IxdaBex.Players
{
    public class Ai : Player
    {
        public delegate void VoidHandler();
        
        public VoidHandler updateHandler;
        
        public MySprite currentTarget;

        /// <summary>
        /// Indexed by sprite id. Each list is created only when the first position for that id is
        /// added.
        /// </summary>
        public List<Point>[] FutureSpritePos = new List<Point>[GlobalSpriteData.Size];

        public void AddFutureBuild(int spriteId, Point pos)
        {
            if(FutureSpritePos[spriteId] == null)
                FutureSpritePos[spriteId] = new List<Point>();

            FutureSpritePos[spriteId].Add(pos);
        }
        
        public Ai(int team)
            : base(team)
        {
        }

        public override void AsyncUpdate()
        {
            base.AsyncUpdate();

            // Runs after the base update, and only when a handler has been assigned.
            if (updateHandler != null)
                updateHandler();
        }

        public override void VictoryUpdate()
        {
            if(BattleController.playerA.BuildingCount <= 0)
                BattleController.Result(false);
        }
    }
}
