/*
 * Drives the dashboard's selection panel as a small state machine polled once per frame. Event
 * methods such as SelectCountChange, BldQueueChange and ConstructionDone only choose nextState.
 * Update consumes the SelectLogic change flags and refreshes the main sprite and command areas.
 * When the state must change, it hides every panel and shows the one for currentState, and panels
 * left visible are refreshed on each Update. Building panels appear only for playerA's buildings;
 * other players' buildings fall back to the sprite panel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using IxdaBex.Sprites;
using IxdaBex.Logic;
using IxdaBex.Map;
using IxdaBex.Images;

namespace IxdaBex.DashBoard
{
    public partial class Dashboard : Grid
    {
        /// <summary>
        /// nextState is what event methods request; currentState is what is shown. Setting
        /// currentState to Empty forces Update to rebuild the panel even when nextState is
        /// unchanged.
        /// </summary>
        SelectAreaState nextState = SelectAreaState.Empty;
        SelectAreaState currentState = SelectAreaState.Empty;
        /// <summary>
        /// Set elsewhere to have the sprite panel rebuilt on the next Update while it is visible;
        /// Update clears it.
        /// </summary>
        public bool StatsChanged;

        private enum SelectAreaState
        {
            Empty,
            BuildingQueue,
            BuildingConstruction,
            BuildingUpgrade,
            MultipleSelect,
            SpriteSelect
        }

        public Minimap mini {
            get { return minimap; }
        }


        public Dashboard()
        {
            InitializeComponent();
        }

        public void Hide()
        {
            multipleSelect.Hide();
            spriteSelect.Visibility = System.Windows.Visibility.Collapsed;
            buildingQueue.Hide();
        }


        /// <summary>
        /// The command area is filled only when the main sprite belongs to playerA, so other
        /// players' sprites leave it hidden.
        /// </summary>
        public void MainSpriteTypeChanged()
        {
            cmdArea.Hide();
            MySprite s = MainSprite.get();
            if (s != null)
            {
                if (MainSprite.getPlayer() == BattleController.playerA)
                {
                    cmdArea.setType(MainSprite.getCmdAreaObj());
                }
                multipleSelect.UpdateFocus();
                mainSpriteArea.imgMainSprite.Source = s.spriteStats.mainImage;
            }
            else
            {
                mainSpriteArea.imgMainSprite.Source = null;
            }
        }

        /// <summary>
        /// For one selected building, construction wins over upgrade, and an empty build queue
        /// means the plain sprite panel. If the single selection is neither a building nor a unit,
        /// nextState keeps its old value, but because currentState was reset the old panel is
        /// rebuilt anyway.
        /// </summary>
        public void SelectCountChange() 
        {
            currentState = SelectAreaState.Empty;
            if (SelectLogic.listSelected.Count == 1) {
                Building b = MainSprite.getBuilding();
                if (b != null) {
                    if (b.isConstructing()) {
                        nextState = SelectAreaState.BuildingConstruction;
                    } else if (b.isUpgrading()) {
                        nextState = SelectAreaState.BuildingUpgrade;
                    } else if (b.buildQueue.Count == 0) {
                        nextState = SelectAreaState.SpriteSelect;
                    } else {
                        nextState = SelectAreaState.BuildingQueue;
                    }
                } else if (MainSprite.isUnit()) {
                    nextState = SelectAreaState.SpriteSelect;
                }
            } else if (SelectLogic.listSelected.Count > 1) {
                nextState = SelectAreaState.MultipleSelect;
            } else {
                nextState = SelectAreaState.Empty;
                mainSpriteArea.imgMainSprite.Source = null;
            }
        }

        /// <summary>
        /// Ignored unless b is the main sprite and the only selection, so queue changes on other
        /// buildings leave the panel alone.
        /// </summary>
        public void BldQueueChange(Building b) {
            if (MainSprite.Equals(b) && SelectLogic.listSelected.Count == 1) 
            {
                currentState = SelectAreaState.Empty;
                if (b.isConstructing()) {
                    nextState = SelectAreaState.BuildingConstruction;
                } else if (b.isUpgrading()) {
                    nextState = SelectAreaState.BuildingUpgrade;
                } else if (b.buildQueue.Count == 0) {
                    nextState = SelectAreaState.SpriteSelect;
                } else {
                    nextState = SelectAreaState.BuildingQueue;
                }
            }
        }
        /// <summary>
        /// Unlike the other event methods this leaves currentState alone, so nothing is rebuilt if
        /// the sprite panel is already shown.
        /// </summary>
        public void ConstructionDone(Building b) {
            if (MainSprite.Equals(b) && SelectLogic.listSelected.Count == 1) {
                nextState = SelectAreaState.SpriteSelect;
            }
        }

        public void Update()
        {
            // Each flag is cleared before its handler runs, so a change is handled once.
            if (SelectLogic.isListSelectedChanged)
            {
                SelectLogic.isListSelectedChanged = false;
                SelectCountChange();
            }

            if (SelectLogic.isMainSpriteTypeChanged)
            {
                SelectLogic.isMainSpriteTypeChanged = false;
                MainSpriteTypeChanged();
            }

            mainSpriteArea.Update();
            cmdArea.Update();

            // The Empty test makes an empty selection hide all panels on every frame; the switch
            // has no Empty case, so Hide is all that happens then.
            if (currentState != nextState || nextState == SelectAreaState.Empty) {
                currentState = nextState;
                Hide();
                switch (currentState) {
                    case SelectAreaState.BuildingQueue:
                        if (MainSprite.getPlayer() == BattleController.playerA) {
                            buildingQueue.ShowQueue();
                        } else {
                            spriteSelect.Show();
                        }
                        break;

                    case SelectAreaState.MultipleSelect:
                        multipleSelect.Show();
                        break;

                    case SelectAreaState.SpriteSelect:
                        spriteSelect.Show();
                        break;

                    case SelectAreaState.BuildingConstruction:
                        if (MainSprite.getPlayer() == BattleController.playerA) {
                            buildingQueue.ShowConstruction();
                        } else {
                            spriteSelect.Show();
                        }
                        break;

                    case SelectAreaState.BuildingUpgrade:
                        if (MainSprite.getPlayer() == BattleController.playerA) {
                            buildingQueue.ShowUpgrade();
                        } else {
                            spriteSelect.Show();
                        }
                        break;
                }
            }

            // Visibility stands in for the state here, so a panel refreshes only while the switch
            // above has shown it.
            if (buildingQueue.Visibility == System.Windows.Visibility.Visible) {
                 buildingQueue.Update();
            } 

            if (spriteSelect.Visibility == System.Windows.Visibility.Visible) {
                // A stats change rebuilds the sprite panel once before its usual per-frame
                // refresh.
                if (StatsChanged) {
                    StatsChanged = false;
                    spriteSelect.Show();
                }
                spriteSelect.Update();
            }
        }

        /// <summary>
        /// Clears both states and hides the panels; later Updates stay empty until a selection
        /// change sets a new state.
        /// </summary>
        public void ReInit() {
            nextState = SelectAreaState.Empty;
            currentState = SelectAreaState.Empty;
            Hide();
        }
    }
}
