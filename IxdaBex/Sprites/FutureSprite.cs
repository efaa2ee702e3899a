/*
 * Queues sprites read from a map and creates them one per call, so creation can be stepped with
 * progress reported by GetPercent. Init must run first to reset the shared lists; Add parses map
 * lines into queue entries, and GoThroughList is then called repeatedly until it returns true. A
 * start location becomes a hall plus three workers placed between it and the nearest gold mine
 * already read.
 */
using System.Collections.Generic;
using System.Windows;
using IxdaBex.Helper;
using Vector = IxdaBex.Helper.Vector;
using IxdaBex.Players;

namespace IxdaBex.Sprites
{

    // used to store the data from the map that will be created later
    public class FutureSprite
    {
        static List<FutureSprite> futureList;
        static List<Point> goldMinesLocation;
        /// <summary>
        /// Queue length at the first creation step; the base for GetPercent.
        /// </summary>
        static int totalCount;

        int spriteId;
        Player player;
        Point pos;

        private FutureSprite(int spriteId, Player player, Point pos)
        {
            this.spriteId = spriteId;
            this.player = player;
            this.pos = pos;
            futureList.Add(this);
        }

        public static void Add(int spriteId, Player player, Point pos)
        {
            new FutureSprite(spriteId, player, pos);
        }
            
        /// <summary>
        /// Expects "owner,name,x,y" with integer coordinates; an unknown name yields id -1, which
        /// marks a start location.
        /// </summary>
        public static void Add(string input)
        {
            string[] data = input.Split(',');

            int id;
            id = GlobalSpriteData.idsByName.TryGetValue(data[1], out id) ? id : -1;

            Point point = new Point( int.Parse(data[2]) , int.Parse(data[3]));

            // An owner starting with 'F' is a planned build handed to playerB, not a sprite.
            if (data[0][0] == 'F') // FutureBuild
            {
                BattleController.playerB.AddFutureBuild(id, point);
                return;
            }

            Player player = Player.getPlayer(data[0][0]);

            if (id == -1) //start location
            {
                new FutureSprite(GlobalSpriteData.hallId, player, point);

                // Only gold mines added before this line are searched; with none, the workers go
                // halfway toward (0,0).
                double min = double.MaxValue;
                Point goldpoint = new Point(0, 0);

                double dist;
                foreach (Point p in goldMinesLocation)
                {
                    dist = new Vector(p, point).Length;
                    if(dist < min)
                    {
                        min = dist;
                        goldpoint = p;
                    }
                }

                // Example: hall at (400, 400) and nearest mine at (200, 400) give a worker centre
                // of (300, 400).
                Point workerpoint = new Point((point.X + goldpoint.X)/2, (point.Y + goldpoint.Y)/2);
                
                // Three workers sit 30 away from that centre, 120 degrees apart.
                Vector v = new Vector(0, 30);
                new FutureSprite(GlobalSpriteData.workerId, player, workerpoint + v);
                v.Rotate(120);
                new FutureSprite(GlobalSpriteData.workerId, player, workerpoint + v);
                v.Rotate(120);
                new FutureSprite(GlobalSpriteData.workerId, player, workerpoint + v);
                if(player == BattleController.playerA) 
                {
                    BattleController.mapControl.FocusOnPoint(workerpoint);
                }
            }
            else
            {
                new FutureSprite(id,player, point);
                if (id == GlobalSpriteData.goldMineId)
                {
                    goldMinesLocation.Add(point);
                }
            }
        }

        public static void Init()
        {
            futureList = new List<FutureSprite>();
            goldMinesLocation = new List<Point>();
            totalCount = 0;
        }

        /// <summary>
        /// Creates the first queued sprite and returns false; once the queue is empty, sets each
        /// player's MaxArmy to current population and returns true.
        /// </summary>
        public static bool GoThroughList()
        {
            if (futureList.Count == 0)
            {
                BattleController.playerA.MaxArmy = BattleController.playerA.pop_current;
                BattleController.playerB.MaxArmy = BattleController.playerB.pop_current;

                BattleController.playerB.ClearNewSpritesByType();

                return true;
            }
            else
            {
                if (totalCount == 0)
                {
                    totalCount = futureList.Count;
                }
                futureList[0].Create();
            }
            return false;
        }

        private void Create()
        {
            switch (GlobalSpriteData.get(spriteId).spriteType)
            {
                case MySprite.SpriteType.Building:
                    Building building = new Building(player, spriteId, pos);
                    building.AddBuildingEffect();
                    building.spriteModel.Create();
                    break;
                case MySprite.SpriteType.Unit:
                    MySprite unit;
                    if (GlobalSpriteData.get(spriteId).isWorker())
                    {
                        unit = new Worker(player, spriteId, pos);
                    }
                    else
                    {
                        unit = new Unit(player, spriteId, pos);
                    }
                    // Only units add their food cost to the population; buildings do not.
                    unit.player.pop_current += unit.globalSpriteData.cost.food;
                    unit.spriteModel.Create();
                    break;
            }
            // Removing the entry only after creation moves the queue on to the next sprite.
            futureList.Remove(this);
        }

        public static int GetPercent()
        {
            if (totalCount == 0)
            {
                return 0;
            }
            else
            {
                // Example: 40 queued at start and 10 left gives 100 * (1 - 0.25) = 75.
                return (int)(100 * (1 - ((double)futureList.Count) / totalCount));
            }
        }
    }
}
