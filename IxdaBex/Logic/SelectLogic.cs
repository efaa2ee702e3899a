/*
 * Holds the static selection state: the selected sprites (at most 12), the main sprite through
 * MainSprite, the selected sprites that share the main sprite's type id, ten control groups and a
 * set of idle workers. Clicks, rectangle drags and digit keys all go through Select, UnSelect and
 * ClearSelect, which keep each sprite's selected flag, listSelected and MainSprite in step. They
 * also raise isListSelectedChanged and isMainSpriteTypeChanged, which this class never resets.
 * Sprites not owned by playerA can only be selected one at a time. ReInit must run before
 * CheckControlGroup, because controlGroup stays null until then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using IxdaBex.Models;
using IxdaBex.Players;
using IxdaBex.Sound;
using IxdaBex.Sprites;
using IxdaBex.Helper;

namespace IxdaBex.Logic
{
    public static class SelectLogic
    {
        /// <summary>
        /// Used in two ways: as the double-click time window in milliseconds in ClickSprite, and as
        /// the distance within which DoubleClick selects same-type sprites.
        /// </summary>
        private const int DoubleClickRadius = 500;

        public static bool isListSelectedChanged = false;
        public static bool isMainSpriteTypeChanged = false;

        public static HashSet<MySprite> IdlePeons = new HashSet<MySprite>();

        public static List<MySprite> listSelected = new List<MySprite>();
        private static MySprite lastClickedSprite = null;
        private static DateTime lastClickedTime = DateTime.Now;
        /// <summary>
        /// Index i holds the group bound to digit key Di; see CheckControlGroup.
        /// </summary>
        public static List<MySprite>[] controlGroup;
        private static List<MySprite> MainspritesSelected = new List<MySprite>();
        private static DateTime lastKeyClickTime = DateTime.Now;
        private static Key lastClickKey = Key.None;

        /// <summary>
        /// Returns a fresh array, so callers cannot alter the internal list through it.
        /// </summary>
        public static MySprite[] mainspritesSelected
        {
            get
            {
                return MainspritesSelected.ToArray();
            }
        }

        /// <summary>
        /// New collections replace the old ones rather than clearing them, so lists fetched before
        /// ReInit keep their old contents.
        /// </summary>
        public static void ReInit()
        {
            IdlePeons = new HashSet<MySprite>();
            listSelected = new List<MySprite>();
            MainspritesSelected = new List<MySprite>();
            MainSprite.set(null);

            controlGroup = new List<MySprite>[10];
            for (int i = 0; i < 10; i++)
            {
                controlGroup[i] = new List<MySprite>();
            }
        }

        #region clicking
        public static void ClickSprite(MySprite sprite)
        {
            // Clicking a sprite not owned by playerA selects that sprite alone. Shift is ignored,
            // and the method returns before the double-click bookkeeping, so such clicks never
            // count toward a double click.
            if (sprite.player != BattleController.playerA)
            {
                ClearSelect();
                Select(sprite);
                return;
            }

            // A selection never mixes sprite types. Clicking a building while units are selected,
            // for example, starts a new selection.
            if (listSelected.Count > 0 && listSelected[0].spriteType != sprite.spriteType)
            {
                ClearSelect();
            }

            ClearIfDifferentTeam(sprite);

            // With left Shift held, the click toggles the sprite in or out of the current
            // selection. Without Shift, the clicked sprite replaces the selection.
            if (BattleController.keyHandler.IsKeyPressed(Key.LeftShift))
            {
                if (sprite.selected)
                {
                    UnSelect(sprite);
                }
                else
                {
                    Select(sprite);
                }
            }
            else
            {
                ClearSelect();
                Select(sprite);
            }

            //Double clicking a sprite
            if (lastClickedSprite == sprite)
            {
                // Example: two clicks on the same sprite 300 ms apart give 300 < 500, so nearby
                // sprites of its type are added. The sprite is already selected by the steps
                // above.
                if ((DateTime.Now - lastClickedTime).TotalMilliseconds < DoubleClickRadius)
                {
                    DoubleClick(sprite);
                }
            }

            // Recorded after the check, so a third quick click on the same sprite counts as
            // another double click.
            lastClickedSprite = sprite;
            lastClickedTime = DateTime.Now;
        }

        public static void SelectRect(List<MySprite> newSelection)
        {
            // Iterates over a copy so that invisible sprites can be removed from the list during
            // the loop. Note that this changes the caller's list too.
            foreach (MySprite sprite in newSelection.ToArray())
            {
                if (sprite.IsVisible == false)
                {
                    newSelection.Remove(sprite);
                }
            }

            if (newSelection.Count == 0)
            {
                return;
            }

            // After sorting by team, only sprites of the first sprite's player are kept, so a drag
            // never selects sprites of two players at once.
            newSelection = newSelection.OrderBy(x => x.player.team).ToList();
            newSelection = newSelection.Where(s => s.player == (newSelection[0].player)).ToList();

            // For another player's sprites, only the first detected sprite is selected. If none is
            // detected, the current selection is left unchanged.
            if (newSelection[0].player != BattleController.playerA)
            {
                foreach (MySprite sprite in newSelection)
                {
                    if (sprite.Detected)
                    {
                        ClearSelect();
                        Select(sprite);
                        break;
                    }
                }
                return;
            }

            //Adding to selection
            if (!BattleController.keyHandler.IsKeyPressed(Key.LeftShift))
            {
                // Shift-dragging adds to the current selection; a plain drag replaces it.
                ClearSelect();
            }

            ClearIfDifferentTeam(newSelection[0]);

            // Units win over other types in a mixed drag. For example, 3 units and 1 building give
            // just the 3 units.
            if ((newSelection.Any(s => s.spriteType == MySprite.SpriteType.Unit)))
            {
                newSelection = newSelection.Where(s => s.spriteType == MySprite.SpriteType.Unit).ToList();
            }

            // Shift-adding a different type than the one already selected drops the old selection.
            if (listSelected.Count > 0 && listSelected[0].spriteType != newSelection[0].spriteType)
            {
                ClearSelect();
            }

            // Select stops adding at 12 sprites, so larger drags are silently truncated.
            foreach (MySprite sprite in newSelection)
            {
                Select(sprite);
            }
        }

        /// <summary>
        /// Selects a copy of the group's members, capped at 12 by Select. The group list itself is
        /// not modified.
        /// </summary>
        public static void CtrlGroupSelect(List<MySprite> newSelection)
        {
            ClearSelect();
            foreach (MySprite sprite in newSelection)
            {
                Select(sprite);
            }
        }

        /// <summary>
        /// Sets the main sprite directly and skips Select, so no selection sound plays.
        /// </summary>
        public static void SelectOne(MySprite sprite)
        {
            ClearSelect();
            MainSprite.set(sprite);
            sprite.selected = true;
            listSelected.Add(sprite);
            isListSelectedChanged = true;

            UpdateMainspritesSelected();
        }

        /// <summary>
        /// First throws InvalidOperationException if no selected sprite has this type id.
        /// </summary>
        public static void SetMainSpriteType(int spriteId)
        {
            MainSprite.set(listSelected.First(s => s.spriteStats.Id == spriteId));
            UpdateMainspritesSelected();
        }

        /// <summary>
        /// Makes the next type id present in the selection the main type. Example: with Size 5,
        /// main id 3 and selected ids {1, 3}, it tries 4, wraps to 0, then picks the first sprite
        /// with id 1. If only one type is selected, it wraps back to that type. The loop ends only
        /// if some selected id lies in 0..Size-1.
        /// </summary>
        public static void NextMainSprite()
        {
            if (listSelected.Count == 0)
            {
                MainSprite.set(null);
            }
            else
            {
                int tempSpriteId = MainSprite.getSpriteId() + 1;
                while (true)
                {
                    if (tempSpriteId == GlobalSpriteData.Size)
                    {
                        tempSpriteId = 0;
                    }

                    if (listSelected.Any(s => s.spriteStats.Id == tempSpriteId))
                    {
                        MainSprite.set(listSelected.First(s => s.spriteStats.Id == tempSpriteId));
                        break;
                    }
                    tempSpriteId++;
                }
            }
            UpdateMainspritesSelected();
        }
        #endregion

        #region Control Groups
        public static void CheckControlGroup()
        {
            // Key.D0 to Key.D9 are consecutive enum values, so checkKey++ steps through the digit
            // keys in step with i.
            Key checkKey = Key.D0;
            for (int i = 0; i < 10; i++)
            {
                if (BattleController.keyHandler.IsKeyPressed(checkKey))
                {
                    // The digit press is consumed here, so the same press is not handled again on
                    // the next check.
                    BattleController.keyHandler.ClearKeyPresses(checkKey);

                    // Ctrl+digit stores a copy of the selection, so later selection changes do not
                    // alter the group. If nothing is selected, or the selection belongs to another
                    // player, the group is emptied instead.
                    if (BattleController.keyHandler.IsKeyPressed(Key.LeftCtrl))
                    {
                        if(MainSprite.isNull())
                        {
                            controlGroup[i].Clear();
                        }
                        else if(MainSprite.getPlayer() == BattleController.playerA)
                        {
                            controlGroup[i] = new List<MySprite>(listSelected);
                        }
                        else
                        {
                            controlGroup[i].Clear();
                        }
                    }
                    else 
                    {
                        bool doubleClicked = false;
                        // Pressing the same digit twice within 300 ms moves the camera to the main
                        // sprite instead of selecting the group again. For example, pressing 2 at
                        // 0 ms selects group 2, and pressing 2 again at 200 ms focuses the camera.
                        if (lastClickKey == checkKey) //double click will move the camera to the stuffs
                        {
                            if ((DateTime.Now - lastKeyClickTime).TotalMilliseconds < 300)
                            {
                                doubleClicked = true;
                                if (!MainSprite.isNull())
                                {
                                    BattleController.mapControl.FocusOnPoint(MainSprite.getPosition());
                                }
                            }
                        }

                        if (!doubleClicked)
                        {
                            CtrlGroupSelect(controlGroup[i]);
                        }

                        // Updated on the second press as well, so a third quick press also focuses
                        // the camera.
                        lastClickKey = checkKey;
                        lastKeyClickTime = DateTime.Now;
                    }
                }

                checkKey++;
            }
        }
        #endregion

        public static void FindIdlePeon()
        {
            // Requires at least one idle worker; otherwise indexing the empty array throws. A
            // HashSet has no defined order, so which worker comes first is arbitrary.
            SelectOne(IdlePeons.ToArray()[0]);
            BattleController.mapControl.FocusOnPoint(IdlePeons.ToArray()[0].Position);
        }

        /// <summary>
        /// Rebuilds the subset of selected sprites whose type id equals the main sprite's.
        /// </summary>
        private static void UpdateMainspritesSelected()
        {
            // Raised on every call, even when the main type did not actually change.
            isMainSpriteTypeChanged = true;
            if (listSelected.Count > 0)
            {
                MainspritesSelected = listSelected.Where(x => x.spriteStats.Id == MainSprite.getSpriteId()).ToList();
            }
            else
            {
                MainspritesSelected.Clear();
            }
        }

        /// <summary>
        /// A 13th sprite is ignored silently. The first sprite selected into an empty list becomes
        /// the main sprite. The sound is for the main sprite, not the one just added, and plays
        /// only when a sprite is newly added.
        /// </summary>
        private static void Select(MySprite sprite)
        {
            if (listSelected.Count < 12)
            {
                if (listSelected.Count == 0)
                {
                    MainSprite.set(sprite);
                }

                if (!sprite.selected)
                {
                    sprite.selected = true;
                    listSelected.Add(sprite);
                    isListSelectedChanged = true;
                    SoundEffectPlayer.Select(MainSprite.get());
                }
                UpdateMainspritesSelected();
            }
        }

        public static void UnSelect(MySprite sprite)
        {
            // Does nothing for a sprite that is not selected, so calling it twice is harmless.
            if (sprite.selected)
            {
                sprite.selected = false;
                listSelected.Remove(sprite);
                isListSelectedChanged = true;
                // Move on to another type when the last sprite of the main type is unselected,
                // else to another sprite of that type when it was the main sprite.
                if (!listSelected.Any(s => s.spriteStats.Id == MainSprite.getSpriteId()))
                {
                    NextMainSprite();
                }
                else if (MainSprite.Equals(sprite))
                {
                    // Picks the first remaining selected sprite of the same type as the new main
                    // sprite.
                    SetMainSpriteType(sprite.spriteStats.Id);
                }
                UpdateMainspritesSelected();
            }
        }

        private static void ClearSelect()
        {
            // Every sprite's flag is cleared before the list is emptied, so no sprite keeps
            // selected = true while outside the list.
            foreach (MySprite sprite in listSelected)
            {
                sprite.selected = false;
            }
            listSelected.Clear();
            isListSelectedChanged = true;
            // With MainSprite null, the UpdateMainspritesSelected call below empties the main-type
            // subset.
            MainSprite.set(null);
            UpdateMainspritesSelected();
        }

        private static void DoubleClick(MySprite sprite)
        {
            // Candidates are the owner's sprites with the clicked sprite's type id. Each one
            // closer than DoubleClickRadius goes through Select, so the cap of 12 still applies.
            foreach (MySprite element in sprite.player.getSpriteByType(sprite.spriteStats.Id))
            {
                if (new Vector(element.Position, sprite.Position).Length < DoubleClickRadius)
                {
                    Select(element);
                }
            }
        }

        private static void ClearIfDifferentTeam(MySprite s)
        {
            // Checking only the first sprite is enough, because every path here keeps the
            // selection to a single player.
            if (listSelected.Count > 0 && listSelected[0].player != s.player)
            {
                ClearSelect();
            }
        }
    }
}
