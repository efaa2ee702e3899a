/*
 * One entry in a building's production queue, training either a unit or a research. The
 * constructors read cost and time, and ConstructorPartTwo pays the resources and appends the item
 * to building.buildQueue only if the queue's rules allow it. Update is then ticked by async_ms. It
 * takes the food cost on its first tick, counts down the build time and, on completion, spawns the
 * unit or applies the research, then removes the queue head. Cancel refunds what was paid and
 * drops the item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using IxdaBex.Commands;
using IxdaBex.DashBoard;
using IxdaBex.Sprites;

namespace IxdaBex.Logic
{
    public class BuildQueueItem
    {
        Cost cost;

        /// <summary>
        /// Remaining time, counted down by Update.
        /// </summary>
        double buildTime;
        /// <summary>
        /// Full time. While it still equals buildTime the item has not started, which decides when
        /// food is charged and refunded.
        /// </summary>
        double totalBuildTime;

        Building building;

        int spriteId;
        int researchId;

        bool isResearch;
        bool isSprite;
        bool showedNotEnoughFood;

        public CustomButton customBtn;



        /// <summary>
        /// A null building leaves the item unqueued and without a button.
        /// </summary>
        public BuildQueueItem(Building building, GlobalSpriteData gSpriteData)
        {
            if (building == null) return;
            isSprite = true;
            this.building = building;

            spriteId = gSpriteData.Id;

            buildTime = gSpriteData.buildTime;
            cost = gSpriteData.cost;
            ConstructorPartTwo();
        }


        public BuildQueueItem(Building building, GlobalResearch gResearch)
        {
            if (building == null) return;
            isResearch = true;
            building.player.getResearch(gResearch.id).isResearching = true;
            this.building = building;

            researchId = gResearch.id;

            buildTime = gResearch.buildTime;
            cost = gResearch.cost;
            ConstructorPartTwo();
            // An item the queue refused (full, busy or unpaid) leaves the research available.
            building.player.getResearch(gResearch.id).isResearching = building.buildQueue.Contains(this);
        }


        private void ConstructorPartTwo()
        {
            // The local player gets a button, up to seven queued items and messages on refusal.
            // Other players may queue only into an empty queue and get no feedback. Nothing is
            // queued while the building is still being constructed.
            if (building.player == BattleController.playerA)
            {
                customBtn = new CustomButton();
                customBtn.MouseLeave += new System.Windows.Input.MouseEventHandler(customBtn_MouseLeave);
                customBtn.Margin = new Thickness(2);
                if (!building.isConstructing())
                {

                    totalBuildTime = buildTime;
                    if (building.buildQueue.Count < 7)
                    {
                        if (cost.HasEnoughResource(building.player))
                        {
                            // Resources are paid here at queue time, while food waits until
                            // production actually starts in Update.
                            cost.PayResource(building.player);
                            building.buildQueue.Add(this);

                            if (isResearch)
                            {
                                customBtn.LeftClick(Cancel, GlobalResearch.get(researchId).Icon);
                                customBtn.MouseEnter += new System.Windows.Input.MouseEventHandler(research_MouseEnter);
                            }
                            else if (isSprite)
                            {
                                customBtn.LeftClick(Cancel, GlobalSpriteData.get(spriteId).Icon);
                                customBtn.MouseEnter += new System.Windows.Input.MouseEventHandler(sprite_MouseEnter);
                            }
                            BattleController.dashboard.BldQueueChange(building);
                        }
                        else BattleMessage.Show("not enough gold", building.player);
                    }
                    else BattleMessage.Show("No more place on the queue", building.player);
                }
            }
            else if (!building.isConstructing())
            {
                totalBuildTime = buildTime;
                if (building.buildQueue.Count == 0 && cost.HasEnoughResource(building.player))
                {
                    cost.PayResource(building.player);
                    building.buildQueue.Add(this);
                }
            }
        }


        void customBtn_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ToolTipControl.instance.Hide();
        }
        void research_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ToolTipControl.instance.Queue(GlobalResearch.get(researchId));
        }
        void sprite_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ToolTipControl.instance.Queue(GlobalSpriteData.get(spriteId));
        }

        public void Update()
        {
            // First tick only: food is charged once. If food is short, the item stalls and retries
            // every tick, showing the message once.
            if (totalBuildTime == buildTime)
            {
                if (cost.HasEnoughFood(building.player))
                {
                    cost.PayFood(building.player);
                }
                else
                {
                    if (!showedNotEnoughFood)
                    {
                        BattleMessage.Show("not enough food", building.player);
                        showedNotEnoughFood = true;
                    }
                    return;
                }
            }

            // Once food is paid, buildTime drops below totalBuildTime, so the food branch above is
            // not entered again.
            buildTime -= BattleController.async_ms;
            if (buildTime <= 0)
            {
                if (isSprite) createUnit();
                else if (isResearch)
                {
                    building.player.getResearch(researchId).ApplyEffect();
                    // Refreshes the command area when this building type is the main selection, so
                    // the finished research drops out of it.
                    if (MainSprite.getSpriteId() == building.spriteStats.Id)
                    {
                        BattleController.dashboard.cmdArea.setType(building.cmdAreaObj);
                    }
                }
                // Completion removes index 0, so this item is expected to be the queue head when
                // it finishes.
                building.buildQueue.RemoveAt(0);
                BattleController.dashboard.BldQueueChange(building);
            }
        }

        void createUnit()
        {
            Unit unit;
            if (GlobalSpriteData.get(spriteId).isWorker()) unit = new Worker(building.player, spriteId, building.Position);
            else unit = new Unit(building.player, spriteId, building.Position);

            // A non-sprite rally target means move. A rally on another sprite gives gather for a
            // worker on a resource, attack on a foreign player's sprite, and move otherwise. A
            // rally on the building itself adds no command.
            if(!building.rallyPointTarget.isSprite) unit.AddCmd(new TargetCmd(ITargetCmd.TargetCmdType.Move, building.rallyPointTarget));
            else if (building.rallyPointTarget.isSprite && building.rallyPointTarget.sprite != building)
            {
                if (unit.globalSpriteData.isWorker() && building.rallyPointTarget.sprite.globalSpriteData.isResource)
                {
                    unit.AddCmd(new TargetCmd(ITargetCmd.TargetCmdType.Gather, building.rallyPointTarget));
                }
                else if (unit.player != building.rallyPointTarget.sprite.player)
                {
                    unit.AddCmd(new TargetCmd(ITargetCmd.TargetCmdType.Attack, building.rallyPointTarget));
                }
                else unit.AddCmd(new TargetCmd(ITargetCmd.TargetCmdType.Move, building.rallyPointTarget));
            }
            building.AddUnit(unit);
        }

        public void Cancel()
        {
            // Resources are always refunded. Food is refunded only if the first Update already
            // took it.
            cost.RepayResource(building.player);
            if (totalBuildTime != buildTime)
            {
                cost.RepayFood(building.player);
            }
            if (isResearch)
            {
                building.player.getResearch(researchId).isResearching = false;
            }
            building.buildQueue.Remove(this);
            BattleController.dashboard.BldQueueChange(building);

        }



        /// <summary>
        /// Fraction done, for example totalBuildTime 1000 with 250 left gives 0.75.
        /// </summary>
        public double GetPercent()
        {
            return 1 - buildTime / totalBuildTime;
        }

        public string getQueueTitle()
        {
            if (!isResearch) return "Training";
            else return "Researching";
        }
    }
}
