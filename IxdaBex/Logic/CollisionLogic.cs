/*
 * Answers spatial questions by scanning every sprite from BattleController.getAllSprites() and
 * checking against the map bounds, tiles and fog in BattleController. It finds sprites that
 * overlap a rectangle, decides whether movement is blocked for ordinary units or workers, and
 * rates building placement as BAD, GOOD or COL. It also finds the nearest detected enemy or
 * resource, places a unit at the closest free spot found by outward probing, and tests points and
 * building footprints against fog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using IxdaBex.Sprites;
using IxdaBex.Players;
using IxdaBex.Images;
using IxdaBex.Helper;
using Vector = IxdaBex.Helper.Vector;
using IxdaBex.Commands;

namespace IxdaBex.Logic {
    public class CollisionLogic {
        /// <summary>
        /// These are the return codes of BuildingCollision: BAD forbids placement, GOOD means a
        /// clear area, and COL means only the builder's own movable units overlap.
        /// </summary>
        public const int BAD = 0, GOOD = 1, COL = 2;

        // Returns a list of Sprites that collides with the Rect
        public static List<MySprite> CollisionRect(FloatRect rect) {
            var list = new List<MySprite>();
            foreach (MySprite sprite in BattleController.getAllSprites()) {
                if (sprite.getCollisionRect().Intersects(rect)) {
                    list.Add(sprite);
                }
            }
            return list;
        }

        /// <summary>
        /// Map edges are checked first, so flying sprites are still held inside the map. Beyond
        /// that, only ground sprites block ground sprites. With ignoreWorker set, a worker whose
        /// wasGatherReturnCmd is true does not block.
        /// </summary>
        public static bool isCollisionRect(MySprite sprite, FloatRect rect, bool ignoreWorker) {
            if (mapCollision(rect)) {
                return true;
            }
            if (sprite.globalSpriteData.isFlying) {
                return false;
            }
            if (ignoreWorker) {
                foreach (MySprite mySprite in BattleController.getAllSprites()) {
                    if (mySprite != sprite && !mySprite.globalSpriteData.isFlying && mySprite.getCollisionRect().Intersects(rect)) {
                        if (mySprite is Worker) {
                            if (!((Worker)mySprite).wasGatherReturnCmd) {
                                return true;
                            }
                        } else {
                            return true;
                        }
                    }
                }
            } else {
                foreach (MySprite mySprite in BattleController.getAllSprites()) {
                    if (mySprite != sprite && !mySprite.globalSpriteData.isFlying && mySprite.getCollisionRect().Intersects(rect)) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Workers are blocked only by map edges, buildings and wood resources; they pass through
        /// other units and other resource types.
        /// </summary>
        public static bool isWorkerCollisionRect(MySprite sprite, FloatRect rect) {
            if (mapCollision(rect)) {
                return true;
            }
            if (sprite.globalSpriteData.isFlying) {
                return false;
            }
            foreach (MySprite mySprite in BattleController.getAllSprites()) {
                if (mySprite != sprite && (mySprite.spriteType == MySprite.SpriteType.Building || mySprite.globalSpriteData.resourceType == Resource.ResourceType.Wood) && mySprite.getCollisionRect().Intersects(rect)) {
                    return true;
                }
            }
            return false;
        }

        private static bool mapCollision(FloatRect rect) {
            // X is compared with map width and Y with map height. The rect's Height is added to X
            // and its Width to Y, which is the same for the square collision rects.
            if (rect.X + rect.Height > BattleController.map.width) {
                return true;
            }
            if (rect.X < 0) {
                return true;
            }
            if (rect.Y + rect.Width > BattleController.map.height) {
                return true;
            }
            if (rect.Y < 0) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The strict &gt; means a point exactly on the width or height still counts as inside the
        /// map.
        /// </summary>
        private static bool mapCollision(int X, int Y) {
            if (X > BattleController.map.width) {
                return true;
            }
            if (X < 0) {
                return true;
            }
            if (Y > BattleController.map.height) {
                return true;
            }
            if (Y < 0) {
                return true;
            }
            return false;
        }

        // Checks if area is buildable
        // 0 = Can't Build
        // 1 = No Obstacle
        // 2 = Collides with sprites
        public static int BuildingCollision(MySprite sprite, Point position, int buildingId, bool showMessage) {
            // The footprint is 90% of the building size, truncated, and centred on position. For
            // example, size 100 at (500,500) gives a 90-pixel square with its top-left corner at
            // (455,455).
            int size = (int)(GlobalSpriteData.get(buildingId).size * 0.9);
            Point topLeft = new Point(position.X - (size / 2), position.Y - (size / 2));
            if (topLeft.X + size > BattleController.map.width) {
                return BAD;
            }
            if (topLeft.X < 0) {
                return BAD;
            }
            if (topLeft.Y + size > BattleController.map.height) {
                return BAD;
            }
            if (topLeft.Y < 0) {
                return BAD;
            }
            // Tiles are sampled every 40 pixels from the top-left corner. A 90-pixel footprint
            // samples offsets 0, 40 and 80 on each axis, which is nine tiles.
            for (int i = 0; i < size; i += 40) {
                for (int ii = 0; ii < size; ii += 40) {
                    if (BattleController.map.getTile(topLeft + new Vector(i, ii)).isBuildable == false) {
                        if (showMessage) {
                            BattleMessage.Show("Cannot build over roads", sprite.player);
                        }
                        return BAD;
                    }
                }
            }
            // The fog check applies only when the builder belongs to playerA.
            if (sprite.player == BattleController.playerA && IsBuildingUnderFog(topLeft, size)) {
                if (showMessage) {
                    BattleMessage.Show("Cannot build over fog of war", sprite.player);
                }
                return BAD;
            }
            // For buildings that accept gold, the footprint centre must be at least 250 pixels
            // from each neutral gold mine's position.
            if (GlobalSpriteData.get(buildingId).isGoldReturn) {
                foreach (var gold in BattleController.Neutral.getSpriteByResource(Resource.ResourceType.Gold)) {
                    if (new Vector(gold.Position, position).Length < 250) {
                        if (showMessage) {
                            BattleMessage.Show("Cannot build hall so close to a gold mine", sprite.player);
                        }
                        return BAD;
                    }
                }
            }
            var rect = new FloatRect(topLeft.X, topLeft.Y, size, size);
            var list = CollisionRect(rect);
            // The builder itself never counts as an obstruction.
            list.Remove(sprite);
            if (list.Count == 0) {
                return GOOD;
            }
            // Because && binds tighter than ||, any other sprite that is not a unit (a building or
            // resource) blocks placement. A unit of another player blocks it too unless the
            // builder flies. The builder's own units never block it.
            if (list.Any(x => x.player != sprite.player && !sprite.globalSpriteData.isFlying || x.spriteType != MySprite.SpriteType.Unit)) {
                if (showMessage) {
                    BattleMessage.Show("Cannot build over other units/building", sprite.player);
                }
                return BAD;
            }
            // Every sprite left here is of SpriteType.Unit. Only when messages are shown are idle
            // ones ordered 40 pixels up, out of the way.
            if (showMessage) {
                foreach (Unit unit in list) {
                    if (unit.cmdQueue.Count == 0) {
                        unit.AddCmd(new TargetCmd(ITargetCmd.TargetCmdType.Move, unit.Position + new Vector(0, -40)));
                    }
                }
            }
            return COL;
        }

        /// <summary>
        /// The overlap query uses a square of side 2·maxRange, and candidates are then filtered by
        /// true centre distance below maxRange+1. With maxRange 100, a sprite centred at
        /// (+100,+100) is 141 pixels away and is rejected. Own and neutral sprites and undetected
        /// ones are skipped, and on a tie the first one found is kept.
        /// </summary>
        public static MySprite FindClosestEnemy(MySprite sprite, double maxRange) {
            MySprite closestEnemy = null;
            double range = maxRange + 1;
            var list = CollisionRect(new FloatRect(sprite.Position.X - maxRange, sprite.Position.Y - maxRange, maxRange * 2, maxRange * 2));
            foreach (var s in list) {
                if (s.player != sprite.player && s.player != BattleController.Neutral) {
                    if (s.Detected) {
                        double newRange = new Vector(sprite.Position, s.Position).Length;
                        if (newRange < range) {
                            closestEnemy = s;
                            range = newRange;
                        }
                    }
                }
            }
            return closestEnemy;
        }

        /// <summary>
        /// This uses the same square-then-distance search as FindClosestEnemy, but it accepts any
        /// owner whose sprite has the given resource type.
        /// </summary>
        public static MySprite FindSimilarResource(Point start, double maxRange, Resource.ResourceType resourceType) {
            MySprite closestResource = null;
            double range = maxRange + 1;
            var list = CollisionRect(new FloatRect(start.X - maxRange, start.Y - maxRange, maxRange * 2, maxRange * 2));
            foreach (var s in list) {
                if (s.globalSpriteData.resourceType == resourceType) {
                    double newRange = new Vector(start, s.Position).Length;
                    if (newRange < range) {
                        closestResource = s;
                        range = newRange;
                    }
                }
            }
            return closestResource;
        }
        /// <summary>
        /// This searches all neutral resources of the type with no range limit. It returns null
        /// when there are none.
        /// </summary>
        public static MySprite FindClosestResource(Point p, Resource.ResourceType resourceType) {
            MySprite closestResource = null;
            double range = Double.MaxValue;
            foreach (var resource in BattleController.Neutral.getSpriteByResource(resourceType)) {
                double newRange = new Vector(p, resource.Position).Length;
                if (newRange < range) {
                    closestResource = resource;
                    range = newRange;
                }
            }
            return closestResource;
        }

        /// <summary>
        /// A free spot is used as is. Otherwise the collision rect is probed right, left, up and
        /// down by i from its start, with i growing by 5. The first free probe wins: if i=5 finds
        /// all four blocked, the search moves to offsets of 10.
        /// </summary>
        public static void setUnitPosition(Unit sprite, Point Position) {
            var rect = sprite.getCollisionRect(Position);
            if (isCollisionRect(sprite, rect, false)) {
                // The probes grow by 5 until they pass the map's longer side; with no free spot
                // found, the rect is back where it started.
                int i = 5;
                while (i <= Math.Max(BattleController.map.width, BattleController.map.height)) {
                    rect.X += i;
                    if (isCollisionRect(sprite, rect, false)) {
                        rect.X -= i * 2;
                        if (isCollisionRect(sprite, rect, false)) {
                            rect.X += i;
                            rect.Y -= i;
                            if (isCollisionRect(sprite, rect, false)) {
                                rect.Y += i * 2;
                                if (isCollisionRect(sprite, rect, false)) {
                                    rect.Y -= i;
                                    i += 5;
                                    continue;
                                }
                            }
                        }
                    }
                    break;
                }
                // The rect's top-left corner is turned back into the centre point: a rect at X 100
                // with width 30 gives X 115. Position is a local copy, so the caller's Point is
                // untouched.
                Position.X = rect.X + rect.Width / 2;
                Position.Y = rect.Y + rect.Height / 2;
            }
            sprite.Position = Position;
        }

        /// <summary>
        /// A point outside the map also counts as not under fog.
        /// </summary>
        public static bool IsNotUnderFog(Point hitTestPoint) {
            if (mapCollision((int)hitTestPoint.X, (int)hitTestPoint.Y)
                || !BattleController.mapControl.UnderLightFog((int)hitTestPoint.X, (int)hitTestPoint.Y)) {
                return true;
            }
            return false;
        }

        public static bool IsNotUnderDeepFog(Point hitTestPoint) {
            if (mapCollision((int)hitTestPoint.X, (int)hitTestPoint.Y)
                || !BattleController.mapControl.UnderDeepFog((int)hitTestPoint.X, (int)hitTestPoint.Y)) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The footprint counts as fogged if any of its four corners lies under deep fog.
        /// </summary>
        private static bool IsBuildingUnderFog(Point topLeft, int size) {
            if (BattleController.mapControl.UnderDeepFog((int)topLeft.X, (int)topLeft.Y)
                || BattleController.mapControl.UnderDeepFog((int)topLeft.X + size, (int)topLeft.Y)
                || BattleController.mapControl.UnderDeepFog((int)topLeft.X, (int)topLeft.Y + size)
                || BattleController.mapControl.UnderDeepFog((int)topLeft.X + size, (int)topLeft.Y + size)) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// This returns true when at least one of the four footprint corners is free of light fog.
        /// </summary>
        public static bool IsBuildingNotUnderFog(Point Position, int size) {
            var topLeft = new Point(Position.X - (size / 2), Position.Y - (size / 2));
            if (!BattleController.mapControl.UnderLightFog((int)(topLeft.X), (int)(topLeft.Y))
                || !BattleController.mapControl.UnderLightFog((int)(topLeft.X + size), (int)(topLeft.Y))
                || !BattleController.mapControl.UnderLightFog((int)(topLeft.X), (int)(topLeft.Y + size))
                || !BattleController.mapControl.UnderLightFog((int)(topLeft.X + size), (int)(topLeft.Y + size))) {
                return true;
            }
            return false;
        }
    }
}
