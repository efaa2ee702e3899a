/*
 * Holds the shared state and behaviour of units, buildings and resources on the map: stats, hit
 * and mana points, fog sight, the on-map model, the minimap dot and, for playerA's sprites, a
 * dashboard tile. Property setters push each change straight to those views, and Hp and
 * ResourceLeft trigger Death once they fall to zero. A subclass must call Done after this
 * constructor, because the Position setter needs the minimap sprite that Done creates. Clicks from
 * the map or the tile go to a pending ITargetCmd when one exists, otherwise to selection or to a
 * right-click order.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using IxdaBex.DashBoard;
using IxdaBex.Helper;
using Vector = IxdaBex.Helper.Vector;
using IxdaBex.Logic;
using IxdaBex.Map;
using IxdaBex.Models;
using IxdaBex.Players;
using IxdaBex.Spells;
using IxdaBex.Commands;

namespace IxdaBex.Sprites
{
    public class MySprite
    {
        public enum SpriteType { Unit, Building }

        //references
        public SpriteModel spriteModel;
        public SpriteTile spriteTile;
        public FogSight fogSight;
        public FogSprite fogSprite;
        public Minisprite MiniSprite;

        //stats
        public bool Detected;
        public Player player;
        protected Point m_Position;
        public SpriteStats spriteStats;
        public GlobalSpriteData globalSpriteData;
        protected bool m_selected;
        public SpriteType spriteType;
        public IxdaBex.DashBoard.CmdAreaObj cmdAreaObj;
        public MinMaxInt m_Mp;
        public MinMaxInt m_Hp;
        public int m_Resource;
        public BattleStats battleStats;
        public int angle;
        public float collisionSize;
        public bool isInvincible;
        /// <summary>
        /// Spell slots; only indices 5 to 11 are filled from globalSpriteData in the constructor
        /// and have their cooldowns ticked in Update.
        /// </summary>
        public SpellObj[] spellObjs = new SpellObj[12];

        /// <summary>
        /// Setting Position also moves the model and the minimap dot, so it can only be used after
        /// Done has created MiniSprite.
        /// </summary>
        public virtual Point Position
        {
            get
            {
                return m_Position;
            }
            set
            {
                m_Position = value;
                spriteModel.setPosition(value);
                MiniSprite.setPosition(value);
            }
        }
        public Point ImagePosition
        {
            get
            {
                // Shifts the point up by half of (size − ellipseHeight) so the image sits above
                // its ground ellipse, e.g. size 64 and ellipseHeight 16 move it 24 units up.
                return m_Position - new Vector(0, (globalSpriteData.size - globalSpriteData.ellipseHeight) / 2f);
            }
        }
        public bool IsVisible
        {
            set 
            {
                spriteModel.isVisible = value;
                MiniSprite.IsVisible = value;
            }
            get
            {
                return spriteModel.isVisible;
            }
        }
        public int Mp
        {
            get
            {
                return m_Mp.value;
            }
            set
            {
                m_Mp.value = value;
                // Bars receive the fraction of MaxMp, e.g. 30 of 120 gives 0.25; the tile exists
                // only for sprites owned by playerA.
                if (spriteTile != null)
                    spriteTile.mp = (double)m_Mp / spriteStats.MaxMp;
                spriteModel.setMp((double)m_Mp / spriteStats.MaxMp);
            }
        }
        public int Hp
        {
            get { return m_Hp.value; }
            set
            {
                // Writes are dropped once Hp has reached zero, so Death runs only on the write
                // that first takes Hp to zero or below.
                if (m_Hp.value > 0)
                {
                    m_Hp.value = value;
                    if (spriteTile != null)
                        spriteTile.hp = (double)m_Hp / spriteStats.MaxHp;
                    spriteModel.setHp((double)m_Hp / spriteStats.MaxHp);
                    if (m_Hp <= 0)
                        Death();
                }
            }
        }
        public int ResourceLeft
        {
            get { return m_Resource; }
            set
            {
                // Same guard as Hp: a depleted resource ignores further writes, so Death runs
                // once.
                if (m_Resource > 0)
                {
                    m_Resource = value;
                    if (m_Resource <= 0)
                        Death();
                }
            }
        }
        public virtual bool selected
        {
            get
            {
                return m_selected;
            }
            set
            {
                m_selected = value;
                spriteModel.selected = value;
                spriteModel.selectOpacity(0f);
            }
        }


        #region get,set
        #region stats
        /// <summary>
        /// By default a sprite carries no effects and no debuffs; subclasses that track effects
        /// override these hooks.
        /// </summary>
        public virtual void AddEffect(int effectId) { }
        public virtual void RemoveEffect(int effectId) { }
        public virtual bool ContainsEffect(int effectId) { return false; }
        public virtual void FillStackStatus() { }
        public virtual void Esuna(MySprite caster, int dmg) { }
        public virtual bool HasDebuff() { return false; }
        public virtual double GetEffectTimePercent(int effectId) { return 0; }
        #endregion
        #endregion

        protected MySprite(Player player, int spriteId, Point p)
        {
            this.player = player;
            this.spriteStats = player.getSpriteStats(spriteId);
            globalSpriteData = GlobalSpriteData.get(spriteId);
            this.spriteModel = new SpriteModel(player, spriteStats);
            this.cmdAreaObj = globalSpriteData.cmdAreaObj;
            battleStats = new BattleStats(spriteStats);
            player.AddSprite(this);
            m_Hp = new MinMaxInt(0, spriteStats.MaxHp, spriteStats.MaxHp);
            m_Mp = new MinMaxInt(0, spriteStats.MaxMp, spriteStats.MaxMp);
            if (globalSpriteData.isResource)
                m_Resource = globalSpriteData.ResourceQuant;
            for (int i = 5; i < 12; i++)
            {
                if (globalSpriteData.spells[i] != null)
                    spellObjs[i] = new SpellObj(globalSpriteData.spells[i]);
            }
            // Sight is flagged by whether playerA owns the sprite; only playerA's sprites get a
            // dashboard tile, whose clicks go to SpriteTile_MouseLeftButtonUp.
            fogSight = new FogSight(player == BattleController.playerA, p, battleStats.GetSight());
            if (player == BattleController.playerA)
                spriteTile = new SpriteTile(spriteStats, SpriteTile_MouseLeftButtonUp);
            // m_Hp already holds MaxHp, so this write passes the guard and just fills the health
            // bars; m_Position is set directly because MiniSprite does not exist until Done.
            Hp = spriteStats.MaxHp;
            m_Position = p;
        }
        protected void Done()
        {
            MiniSprite = new Minisprite(this,0);
            Position = m_Position;
        }
        public virtual void Update()
        {
            if (!globalSpriteData.isResource && !globalSpriteData.isDestructable)
            {
                // Only sprites not owned by playerA that are still clickable get their visibility
                // recomputed from fog; buildings use a check that accounts for their size.
                if (player != BattleController.playerA && spriteModel.HitTestRectangle != SpriteModel.nullRectClick)
                {
                    if (spriteType == SpriteType.Building)
                        IsVisible = CollisionLogic.IsBuildingNotUnderFog(Position, globalSpriteData.size);
                    else
                        IsVisible = CollisionLogic.IsNotUnderFog(Position);
                    if (fogSprite != null)
                        fogSprite.UpdateVisibility(IsVisible);
                }
                for (int i = 5; i < 12; i++)
                {
                    if (spellObjs[i] != null)
                    {
                        // Cooldowns count down by the frame time on each Update; resources and
                        // destructables never tick and only use the deep-fog test below.
                        spellObjs[i].Cooldown.value -= BattleController.async_ms;
                    }
                }
            }
            else
            {
                IsVisible = CollisionLogic.IsNotUnderDeepFog(Position);
            }
        }

        #region methods
        public virtual void Death()
        {
            // A wood resource leaves a FogSprite behind, which starts updating after the model and
            // tiles are removed.
            if (this.globalSpriteData.resourceType == Resource.ResourceType.Wood)
                fogSprite = new FogSprite(true, this);
            player.RemoveSprite(this);
            spriteModel.Remove();
            if (spriteTile != null)
                spriteTile.Remove();
            BattleController.dashboard.minimap.Remove(MiniSprite.model);
            if (fogSprite != null)
                fogSprite.StartUpdate();
            // Zeroing the resource blocks later ResourceLeft writes. Every sprite of both players
            // is then told to drop this one as a target, and it leaves the selection and all
            // control groups; non-destructable sprites leave a Dead corpse at the image position
            // and angle.
            this.m_Resource = 0;
            RemoveAsTarget();
            SelectLogic.UnSelect(this);
            foreach (var controlGroup in SelectLogic.controlGroup)
                controlGroup.Remove(this);
            if (!globalSpriteData.isDestructable)
                new Dead(ImagePosition, angle, this);
        }
        public void RemoveAsTarget()
        {
            foreach (var s in BattleController.playerA.allSprites)
                s.TargetIsDead(this);
            foreach (var s in BattleController.playerB.allSprites)
                s.TargetIsDead(this);
        }
        protected virtual void TargetIsDead(MySprite sprite) { }
        public void Gather(Worker peon, int amount)
        {
            // Takes at most what is left, e.g. asking 5 of 3 remaining moves 3 and the resource
            // dies at zero. A worker carrying another resource type loses that load before
            // switching.
            if (amount > ResourceLeft)
                amount = ResourceLeft;
            if (peon.resourceType != this.globalSpriteData.resourceType)
            {
                peon.ResourceCount = 0;
                peon.resourceType = this.globalSpriteData.resourceType;
            }
            peon.spriteModel.Carry(this.globalSpriteData.resourceType);
            peon.ResourceCount += amount;
            ResourceLeft -= amount;
            if (MainSprite.Equals(this))
                BattleController.dashboard.StatsChanged = true;
        }
        #endregion
        public void LeftButtonDown()
        {
            // With a targeted command pending this sprite becomes its target, and
            // skipMapControlClick keeps the map from also handling the click.
            if (ITargetCmd.staticCmd != null)
            {

                spriteModel.SelectFlash();
                ITargetCmd.staticCmd.SetTarget(this);
                BattleController.mapControl.skipMapControlClick = true;
            }
            else
            {
                SelectLogic.ClickSprite(this);
            }
        }
        private void SpriteTile_MouseLeftButtonUp()
        {
            if (ITargetCmd.staticCmd != null)
            {
                ITargetCmd.staticCmd.SetTarget(this);
            }
            else
            {
                // Clicking the tile of the main sprite type does a normal sprite click; a sprite
                // of the other kind (unit versus building) becomes the only selection; the same
                // kind with a different id switches the main sprite type.
                if (MainSprite.getSpriteId() == spriteStats.Id)
                    SelectLogic.ClickSprite(this);
                else
                    if (MainSprite.getSpriteType() != spriteType)
                        SelectLogic.SelectOne(this);
                    else
                        SelectLogic.SetMainSpriteType(spriteStats.Id);
            }
        }
        public void RightButtonUp()
        {
            // A right click that cancels a pending command does nothing else.
            if (ITargetCmd.RightClickCancel())
                return;
            else if (!MainSprite.isNull())
            {
                spriteModel.SelectFlash();
                // A building as main sprite sets its rally point here. Otherwise playerA's
                // buildings get a Repair order from workers, plus a return order if they take gold
                // or wood; other playerA sprites get a Move order; sprites of other owners are
                // gathered if they are resources and attacked if not.
                if (MainSprite.isBuilding())
                {
                    new TargetCmd(ITargetCmd.TargetCmdType.RallyPoint, this).GiveCmd();
                }
                else if (player == BattleController.playerA)
                {
                    if (spriteType == SpriteType.Building && MainSprite.isWorker())
                    {
                        new TargetCmd(ITargetCmd.TargetCmdType.Repair, this).GiveCmd();
                        if (globalSpriteData.isGoldReturn || globalSpriteData.isWoodReturn)
                            TargetCmd.GiveReturnCmd(this);
                    }
                    else
                        new TargetCmd(ITargetCmd.TargetCmdType.Move, this).GiveCmd();
                }
                else
                {
                    if (globalSpriteData.isResource)
                        new TargetCmd(ITargetCmd.TargetCmdType.Gather, this).GiveCmd();
                    else
                        new TargetCmd(ITargetCmd.TargetCmdType.Attack, this).GiveCmd();
                }
            }
        }
        public void Hurt(int damage, MySprite attacker)
        {
            if (isInvincible)
                return;
            if (Hp > 0)
            {
                // Damage is scaled by the defence percentage and truncated, e.g. 10 at 0.75
                // removes 7. The Hp setter has already run Death when this reaches zero; Destroyed
                // follows only if Hp then reads exactly zero, and any nonzero result calls React.
                Hp -= (int)(damage * battleStats.GetDefPercent());
                if (Hp == 0)
                    Destroyed(attacker);
                else
                    React(attacker);
            }
        }
        public virtual void Destroyed(MySprite attacker) { }
        public virtual void React(MySprite attacker)
        {
            // Only playerB's sprites react, pointing playerB's currentTarget at the attacker.
            if (player == BattleController.playerB)
                BattleController.playerB.currentTarget = attacker;
        }
        public void statsChange()
        {
            // The dashboard refreshes only when this is the one selected sprite and also the main
            // sprite.
            if (SelectLogic.listSelected.Count == 1 && MainSprite.Equals(this))
                BattleController.dashboard.StatsChanged = true;
            if (spriteTile != null)
                spriteTile.showNegativeEffect = HasDebuff();
        }
        public void sightChange()
        {
            fogSight.setRadius(battleStats.GetSight());
        }

        public virtual void changeAttackSpeed() { }
        public virtual void changeWalkingSpeed() { }
        #region collisionBox
        public FloatRect getCollisionRect()
        {
            return getCollisionRect(m_Position);
        }
        public FloatRect getCollisionRect(Vector velocity)
        {
            // Rectangle at the position reached after moving by velocity.
            return getCollisionRect(m_Position + velocity);
        }
        public FloatRect getCollisionRect(Point p)
        {
            float size = this.collisionSize;
            // Square of side collisionSize centred on p, e.g. p at (100, 50) with size 20 gives
            // (90, 40, 20, 20).
            return new FloatRect((float)p.X - size / 2f, (float)p.Y - size / 2f, size, size);
        }
        public bool ClickHitTest(Point location)
        {
            // nullRectClick marks a sprite that cannot be clicked.
            if (spriteModel.HitTestRectangle == SpriteModel.nullRectClick)
                return false;
            // Converts the click to coordinates relative to the top-left corner of the image,
            // which is centred on m_Position, then tests it inclusively against HitTestRectangle.
            location.X -= (float)(m_Position.X - spriteModel.Sprite.Width / 2);
            location.Y -= (float)(m_Position.Y - spriteModel.Sprite.Height / 2);
            if (location.X >= spriteModel.HitTestRectangle.X
                && location.Y >= spriteModel.HitTestRectangle.Y
                && location.X <= spriteModel.HitTestRectangle.Right
                && location.Y <= spriteModel.HitTestRectangle.Bottom)
                return true;
            return false;
        }
        #endregion
    }
}
