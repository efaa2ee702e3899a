/*
 * Builds the engine's sprite data record from a game-specific sprite enum. The constructor passes
 * the enum's integer value as the id, its name as the display name, the matching MyText.spriteDesc
 * entry as the description and an icon from a packaged image, then forwards every other argument
 * unchanged to the base class. MyText.Init must run first, or the description lookup hits a null
 * array.
 */
using System;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace RTS11
{
    public class GlobalSpriteData2 : IxdaBex.Sprites.GlobalSpriteData
    {
        public GlobalSpriteData2(Controller.SpriteEnum spriteEnum, IxdaBex.Sprites.MySprite.SpriteType spriteType, int requiredBldId, int hp, int mp, int def, int atk, int magAtk, int range, double moveSpd, double atkSpd, int cooldownSpd, 
int sight, int Food, int Gold, int Wood, int buildTime, int idleFrames, int walkingFrames, int attackFrames, bool rotates, int size, IxdaBex.DashBoard.CmdAreaObj cmdAreaObj, IxdaBex.Others.ProjectileStats projectileStats, int AttackSound, int DeathSound,
IxdaBex.Sprites.GlobalSpriteData.SelectType selectType, IxdaBex.Logic.StatsResearchIcon atkIcon, IxdaBex.Logic.StatsResearchIcon magIcon, IxdaBex.Logic.StatsResearchIcon defIcon, Key hotkey)
            : 
            base((int)spriteEnum, spriteEnum.ToString(), Images.MyText.spriteDesc[(int)spriteEnum], getSpriteIcon(spriteEnum), spriteType, requiredBldId, hp, mp, def, atk, magAtk, range, moveSpd, atkSpd, cooldownSpd,
sight, Food, Gold, Wood, buildTime, idleFrames, walkingFrames, attackFrames, rotates, size, cmdAreaObj, projectileStats, AttackSound, DeathSound, selectType, atkIcon, magIcon, defIcon, hotkey)
        {

        }

        static System.Windows.Media.Imaging.BitmapImage getSpriteIcon(Controller.SpriteEnum spriteEnum)
        {
            // The icon path comes from the enum name, so SpriteEnum.Archer loads
            // /RTS11;component/Images/Icon/Sprite/Archer.png; renaming an enum member means
            // renaming its image too.
            return new System.Windows.Media.Imaging.BitmapImage(new Uri("/RTS11;component/Images/Icon/Sprite/" + spriteEnum + ".png", UriKind.Relative));
        }
    }
}
