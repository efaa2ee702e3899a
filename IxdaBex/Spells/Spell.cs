/*
 * Defines spell data and behaviour and keeps every created spell in a static list indexed by id.
 * Definitions come from the constructor or from the Activatable and AoESpell factories, and
 * MakeProjectile and AddAnimation can extend them in a chain. At cast time, Start either launches
 * a projectile or dispatches on the start kind. SpellEffect applies the HP change, reaction,
 * effect, cleanse and summon to a target. isEnabled and isUseful decide whether a player may use a
 * spell and whether a target is worth it. Equality is by id.
 */
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Collections.Generic;
using IxdaBex.Helper;
using Vector = IxdaBex.Helper.Vector;
using IxdaBex.Logic;
using IxdaBex.Models;
using IxdaBex.Others;
using IxdaBex.Players;
using IxdaBex.Sprites;

namespace IxdaBex.Spells
{
    public class Spell
    {
        public enum StartEnum 
        { 
            Instant,
            Activate,
            Target,
            AoE,
        }

        public enum UsefulType 
        { 
            damage,    
            debuff,    
            cure,          
            buff,
            esuna,
        }

        public int id;
        /// <summary>
        /// Starts at -1, and each constructor call increments it before adding the spell. So the
        /// first spell gets id 0, and ids match positions in spells.
        /// </summary>
        private static int currentId = -1;
        string name;
        public static List<Spell> spells = new List<Spell>();
        public StartEnum startEnum;
        public string description;
        UsefulType usefulType;
        public bool isProjectile;
        int researchId;
        public bool isAutocastable, onlyCastOnce,isMagic;
        public BitmapImage Icon,DeactivateIcon;

        public int MpCost, Diameter, range, Hp, effectId;
        public double Cooldown;
        /// <summary>
        /// -1 means no summon; the value is set outside the constructor.
        /// </summary>
        public int summonId = -1;

        public ValidTarget validHit, validClick;
        public int aoeEnumId;
        public ProjectileStats projectileStats;
        private int spellAnimationId = -1;
        private int animationSize;
        private VerticalAlignment animationAlignment;

        public static Spell GetSpell(int id) 
        {
            // Relies on the id matching the list index; an id outside the list throws.
            return spells[id];
        }

        /// <summary>
        /// Creates a self-applied toggle with buff type, Point targets and range 0. Start adds
        /// effectId to the caster and Deactivate removes it.
        /// </summary>
        public static Spell Activatable(string spellName, string description, BitmapImage Icon, BitmapImage DeactivateIcon, bool isMagic, int MpCost, int Hp, int effectId, int researchId, double Cooldown, bool onlyCastOnce) 
        {
            //apenas 1 tipo de lançamento
            return new Spell(spellName, description, Icon, DeactivateIcon, StartEnum.Activate, UsefulType.buff, ValidTarget.Point, isMagic, MpCost, Hp, effectId, researchId, Cooldown, 0, onlyCastOnce);
        }
        /// <summary>
        /// Creates an area spell. Diameter and aoeEnumId are set by the object initializer after
        /// the constructor has already added the spell to the list.
        /// </summary>
        public static Spell AoESpell(string spellName, string description, BitmapImage Icon, BitmapImage DeactivateIcon, UsefulType usefulType, ValidTarget validHit, bool isMagic, int MpCost, int Hp, int effectId, int researchId, double Cooldown, int range, bool onlyCastOnce, int diameter, int aoeEnumId)
        {
            //apenas 1 tipo de lançamento
            return new Spell(spellName, description, Icon, DeactivateIcon, StartEnum.AoE, usefulType, validHit, isMagic, MpCost, Hp, effectId, researchId, Cooldown, range, onlyCastOnce)
            {
                aoeEnumId = aoeEnumId,
                Diameter = diameter,
            };
        }
       
        public Spell(string spellName, string description, BitmapImage Icon, BitmapImage DeactivateIcon, StartEnum startEnum, UsefulType usefulType, ValidTarget validHit, bool isMagic, int MpCost, int Hp, int effectId, int researchId, double Cooldown, int range, bool onlyCastOnce)
        {
            currentId++;
            this.id = currentId;
            this.name = spellName;
            this.description = description;
            this.Icon = Icon;
            this.DeactivateIcon = DeactivateIcon;
            this.startEnum = startEnum;
            this.usefulType = usefulType;
            this.validHit = validHit;
            this.researchId = researchId;
            this.isMagic = isMagic;
            this.Cooldown = Cooldown;
            this.range = range;
            // Only Target spells click on the same kinds of targets they hit; the other start
            // kinds click a point. Target spells are autocastable when magic and costing at most
            // 50 MP: a magic spell costing 40 gives true, one costing 60 gives false.
            switch (startEnum)
            {
                case StartEnum.Instant:
                    this.validClick = ValidTarget.Point;
                    break;
                case StartEnum.Activate:
                    this.validClick = ValidTarget.Point;
                    break;
                case StartEnum.Target:
                    this.validClick = validHit;
                    this.isAutocastable = MpCost > 50 ? false : isMagic;
                    break;
                case StartEnum.AoE:
                    this.validClick = ValidTarget.Point;
                    break;
            }

            this.MpCost = MpCost;
            this.Hp = Hp;
            this.effectId = effectId;
            this.onlyCastOnce = onlyCastOnce;

            spells.Add(this);
        }

        /// <summary>
        /// Both builder methods return the same instance, so they can be chained after
        /// construction.
        /// </summary>
        public Spell MakeProjectile(ProjectileStats projectileStats) 
        {
            this.isProjectile = true;
            this.projectileStats = projectileStats;
            return this;
        }

        public Spell AddAnimation(int spellAnimationId, int animationSize, VerticalAlignment animationAlignment)
        {
            this.spellAnimationId = spellAnimationId;
            this.animationSize = animationSize;
            this.animationAlignment = animationAlignment;
            return this;
        }


        #region soul methods, no catch or anything, just to make my life easier.....

        public void Start(MySprite caster, Target target, bool initialCall) 
        {
            // The first call for a projectile spell only creates a SpellProjectile. Passing
            // initialCall false skips that and applies the spell directly.
            if (initialCall && this.isProjectile)
            {
                new SpellProjectile(this, caster, target);
            }
            else
            {
                switch (startEnum)
                {
                    case StartEnum.Instant:
                        SpellEffect(caster, target);
                        break;
                    case StartEnum.Activate:
                        // Activate spells apply their effect to the caster and ignore the target.
                        caster.AddEffect(effectId);
                        break;
                    case StartEnum.Target:
                        SpellEffect(caster, target);
                        break;
                    case StartEnum.AoE:
                        AoE.Circle(caster, target, this, 500, int.MaxValue);
                        break;
                }
            }
        }

        public void Deactivate(MySprite caster)
        {
            caster.RemoveEffect(this.effectId);
        }

        public void SpellEffect(MySprite caster, Target target) 
        {
            // The animation is added only to non-resource units, and only when AddAnimation set an
            // id.
            if (target.sprite.spriteType == MySprite.SpriteType.Unit && target.sprite.globalSpriteData.isResource == false && this.spellAnimationId != -1)
                new Animation(spellAnimationId, this.animationSize, false, false, 999).AddToSprite(target.sprite, animationAlignment);

            // Hp is added, so its sign decides between heal and damage. Magic spells scale it by
            // the caster's magic attack percent and truncate: Hp -100 at 1.5 gives -150.
            if (isMagic)
            {
                target.sprite.Hp += (int)((float)this.Hp * caster.battleStats.GetMagAtkPercent());
            }
            else 
            {
                target.sprite.Hp += this.Hp;
            }

            // The target reacts to the caster after the HP change and before any effect is added.
            target.sprite.React(caster);

            // Resources never receive status effects, but they still take the HP change.
            if (effectId != -1 && target.sprite.globalSpriteData.isResource == false)
                target.sprite.AddEffect(this.effectId);

            if (this.usefulType == UsefulType.esuna)
                target.sprite.Esuna(caster,500);


            if (summonId != -1)
            {
                // The summon spot lies 50 units from the caster, rotated 45 degrees per step of
                // caster.angle. The summon is created at the caster's position and then moved
                // there through CollisionLogic.
                Vector offset = new Vector(0, 50);
                offset.Rotate(caster.angle * 45);

                Summon summon = new Summon(caster.player, summonId, caster.Position, 10000);
                CollisionLogic.setUnitPosition(summon, caster.Position + offset);
            }
        }

        public bool isEnabled(Player p) 
        {
            // -1 means no research is required; otherwise the player's research entry decides.
            if (researchId == -1)
                return true;

            return p.getResearch(this.researchId).isResearched;
        }      


        public bool isUseful(MySprite caster, MySprite target)
        {
            // Neutral-owned targets are never useful. Damage and debuff need an enemy; cure, buff
            // and esuna need an ally. Debuff and buff also skip targets that already carry
            // effectId.
            if (target.player == BattleController.Neutral)
                return false;

            switch (usefulType)
            {
                case UsefulType.damage:
                    return caster.player != target.player;
                case UsefulType.debuff:
                    return caster.player != target.player && target.ContainsEffect(effectId) == false;
                case UsefulType.cure:
                    return caster.player == target.player && target.Hp < target.spriteStats.MaxHp;
                case UsefulType.buff:
                    return caster.player == target.player && target.ContainsEffect(effectId) == false;
                case UsefulType.esuna:
                    return caster.player == target.player && target.HasDebuff();
                default:
                    return false;
            }
        }
        #endregion





        #region Boiler Plate
        public bool Equals(Spell b)
        {
            if (b == null)
                return false;
            return (this.id == b.id);
        }
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            Spell other = obj as Spell;
            if (other == null)
                return false;
            else
                return this.id == other.id;
        }

        public static bool operator ==(Spell a, Spell b)
        {
            // ReferenceEquals covers two nulls or the same instance. A single null gives false;
            // otherwise the ids are compared.
            if (object.ReferenceEquals(a, b))
                return true;

            if ((object)a == null || (object)b == null)
                return false;

            return a.id == b.id;
        }
        public static bool operator !=(Spell a, Spell b)
        {
            return ((a == b) == false);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return this.name;
        }
        #endregion

    }
}
