/*
 * Describes which targets a command accepts and checks a caster and target against that
 * description. Each preset combines whether the caster may target itself, the required sprite
 * kind, team and height, and whether the target must be a sprite at all. isValid applies these
 * tests in a fixed order and stops at the first failure, showing a battle message naming why when
 * asked. Presets that don't require a sprite accept any target.
 */
using System.Linq;
using IxdaBex.Sprites;
using IxdaBex.Helper;

namespace IxdaBex.Logic
{
    public class ValidTarget
    {
        /// <summary>
        /// When false, a target equal to the caster is rejected.
        /// </summary>
        private bool isSelfValid;
        private ValidSprite validSprite;
        public ValidTeam validTeam;
        public ValidHeight validHeight;
        /// <summary>
        /// When false, isValid skips every other test and accepts the target, as with Point.
        /// </summary>
        private bool onlySprite;

        private ValidTarget(bool isSelfValid, ValidSprite validSprite, ValidTeam validTeam, ValidHeight validHeight, bool onlySprite)
        {
            this.isSelfValid = isSelfValid;
            this.validSprite = validSprite;
            this.validTeam = validTeam;
            this.validHeight = validHeight;
            this.onlySprite = onlySprite;
        }

        #region VALID TARGETS ON CMDS
        // POINT || ONLY POINT
        public static ValidTarget Point = new ValidTarget(
            true, ValidSprite.Sprite, ValidTeam.All, ValidHeight.All, false);

        // ANY SPRITE || ONLY ANY SPRITE
        public static ValidTarget AllSprite = new ValidTarget(
            true, ValidSprite.Sprite, ValidTeam.All, ValidHeight.All, true);

        // ANY SPRITE BUT SELF
        public static ValidTarget AllSpriteButSelf = new ValidTarget(
            false, ValidSprite.Sprite, ValidTeam.All, ValidHeight.All, true);

        // GROUND UNIT || BUILDING || NEUTRAL
        public static ValidTarget GroundSprite = new ValidTarget(
            false, ValidSprite.Sprite, ValidTeam.All, ValidHeight.Ground, true);

        // GROUND UNIT || BUILDING || NEUTRAL || SELF
        public static ValidTarget GroundSpriteSelf = new ValidTarget(
            true, ValidSprite.Sprite, ValidTeam.All, ValidHeight.Ground, true);

        // FLYING
        public static ValidTarget FlyingSprite = new ValidTarget(
            false, ValidSprite.Sprite, ValidTeam.All, ValidHeight.Flying, true);






        // ALLY SPRITE
        public static ValidTarget AllySprite = new ValidTarget(
            true, ValidSprite.Sprite, ValidTeam.Ally, ValidHeight.All, true);

        // ALLY UNIT
        public static ValidTarget AllyUnit = new ValidTarget(
            true, ValidSprite.Unit, ValidTeam.Ally, ValidHeight.All, true);

        // ALLY BUILDING
        public static ValidTarget AllyBuilding = new ValidTarget(
            true, ValidSprite.Building, ValidTeam.Ally, ValidHeight.All, true);

        // ALLY SPRITE BUT SELF
        public static ValidTarget AllySpriteButSelf = new ValidTarget(
            false, ValidSprite.Sprite, ValidTeam.Ally, ValidHeight.All, true);

        // ALLY UNIT BUT SELF
        public static ValidTarget AllyUnitButSelf = new ValidTarget(
            false, ValidSprite.Unit, ValidTeam.Ally, ValidHeight.All, true);

        // ALLY BUILDING BUT SELF
        public static ValidTarget AllyBuildingButSelf = new ValidTarget(
            false, ValidSprite.Building, ValidTeam.Ally, ValidHeight.All, true);





        // ENEMY SPRITE
        public static ValidTarget EnemySprite = new ValidTarget(
            false, ValidSprite.Sprite, ValidTeam.Enemy, ValidHeight.All, true);

        // ENEMY UNIT
        public static ValidTarget EnemyUnit = new ValidTarget(
            false, ValidSprite.Unit, ValidTeam.Enemy, ValidHeight.All, true);

        // ENEMY BUILDING
        public static ValidTarget EnemyBuilding = new ValidTarget(
            false, ValidSprite.Building, ValidTeam.Enemy, ValidHeight.All, true);

        // OTHER
        public static ValidTarget AttackSprite = AllSpriteButSelf;
        /// <summary>
        /// Repair reuses the ally building rule, so the caster may pick any building of its own
        /// player, itself included.
        /// </summary>
        public static ValidTarget RepairSprite = AllyBuilding;
        /// <summary>
        /// Gather accepts only sprites owned by BattleController.Neutral, of any kind or height,
        /// and never the caster.
        /// </summary>
        public static ValidTarget Gather = new ValidTarget(
            false, ValidSprite.Sprite, ValidTeam.Neutral, ValidHeight.All, true);

        #endregion

        /// <summary>
        /// showMessage defaults to false so checks can run silently. Tests run in this order:
        /// target is a sprite, Hp above zero, self, kind, team, height.
        /// </summary>
        public bool isValid(MySprite caster, Target target, bool showMessage = false)
        {

            // A null caster fails every preset, including those that don't require a sprite.
            if (caster == null)
            {
                return false;
            }

            if (onlySprite == true)
            {
                if (target.isSprite == false)
                {
                    if (showMessage)
                    {
                        // The message names the required kind through the enum's name, such as
                        // Unit or Sprite.
                        BattleMessage.Show("Must target a " + validSprite);
                        
                    }
                    return false;
                }
                else
                {
                    // A target with zero or negative Hp fails without any message.
                    if (target.sprite.Hp <= 0)
                    {
                        return false;
                    }
                }

                // caster != target
                if (caster == target.sprite)
                {
                    // Example: AllyBuildingButSelf cast by a building on itself stops here with
                    // "Cannot target self" before kind or team are looked at.
                    if (isSelfValid == false)
                    {
                        if (showMessage)
                        {
                            BattleMessage.Show("Cannot target self");
                        }

                        return false;
                    }
                }

                // sprite type
                switch (validSprite)
                {
                    // ValidSprite.Sprite has no case, so it accepts units, buildings and any other
                    // sprite type.
                    case ValidSprite.Unit:
                        if (target.sprite.spriteType != MySprite.SpriteType.Unit)
                        {
                            if (showMessage)
                            {
                                BattleMessage.Show("Must target Unit");
                            }
                            return false;
                        }
                        break;

                    case ValidSprite.Building:
                        if (target.sprite.spriteType != MySprite.SpriteType.Building)
                        {
                            if (showMessage)
                            {
                                BattleMessage.Show("Must target Building");
                            }
                            return false;
                        }
                        break;
                }

                // team
                switch (validTeam)
                { 
                    case ValidTeam.Enemy:
                        // Enemy excludes both the caster's own player and neutral sprites, so
                        // resources can't be picked by enemy-only commands.
                        if (target.sprite.player == BattleController.Neutral || caster.player == target.sprite.player)
                        {
                            if (showMessage)
                            {
                                BattleMessage.Show("Must target Enemy");
                            }
                            return false;
                        }
                        break;

                    case ValidTeam.Ally:
                        // Ally means the same player as the caster; a neutral target fails unless
                        // the caster is neutral too.
                        if (caster.player != target.sprite.player)
                        {
                            if (showMessage)
                            {
                                BattleMessage.Show("Must target Ally");
                            }
                            return false;
                        }
                        break;

                    case ValidTeam.Neutral:
                        // Neutral needs the neutral owner and ignores the caster's player.
                        if (target.sprite.player != BattleController.Neutral)
                        {
                            if (showMessage)
                            {
                                BattleMessage.Show("Must target Resource");
                            }
                            return false;
                        }
                        break;
                }


                // flying or not
                switch (validHeight)
                {
                    // ValidHeight.All has no case, so height is checked only for Ground and Flying
                    // presets; ValidTeam.All likewise passes the team switch untouched.
                    case ValidHeight.Ground:
                        if (target.sprite.globalSpriteData.isFlying == true)
                        {
                            if (showMessage)
                            {
                                BattleMessage.Show("Cannot target flying unit");
                            }
                            return false;
                        }
                        break;

                    case ValidHeight.Flying:
                        if (target.sprite.globalSpriteData.isFlying == false)
                        {
                            if (showMessage)
                            {
                                BattleMessage.Show("Cannot target ground unit");
                            }
                            return false;
                        }
                        break;
                }


                return true;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// ValidSprite is private, so outside code sets the kind only through the presets;
        /// ValidTeam and ValidHeight are public to match the public validTeam and validHeight
        /// fields.
        /// </summary>
        private enum ValidSprite { Unit, Building, Sprite }
        public enum ValidTeam { Enemy, Ally, Neutral, All }
        public enum ValidHeight { Ground, Flying, All }
    }
}
