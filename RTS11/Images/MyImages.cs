/*
 * Loads the game's image assets once and hands them out through one shared instance. The first
 * read of Instance runs the field initializers, which create the twelve weapon and armor icon
 * bitmaps from relative pack URIs in the RTS11 assembly, and then the private constructor, which
 * builds thirteen animation entries. Every later read returns that same object, so all callers
 * share the same bitmap objects.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using IxdaBex.Images;

namespace RTS11.Images
{
    public class MyImages
    {
        /// <summary>
        /// Indexed by the integer value of Controller.AnimationEnum, from 0 to 12.
        /// </summary>
        public ImageData[] animation;

        private static MyImages instance;

        public BitmapImage Axe = new BitmapImage(new Uri("/RTS11;component/Images/Icon/WepArm/Axe.png", UriKind.Relative));
        public BitmapImage Bow = new BitmapImage(new Uri("/RTS11;component/Images/Icon/WepArm/Bow.png", UriKind.Relative));
        public BitmapImage Hammer = new BitmapImage(new Uri("/RTS11;component/Images/Icon/WepArm/Hammer.png", UriKind.Relative));
        public BitmapImage HeavyArmor = new BitmapImage(new Uri("/RTS11;component/Images/Icon/WepArm/HeavyArmor.png", UriKind.Relative));
        public BitmapImage LightArmor = new BitmapImage(new Uri("/RTS11;component/Images/Icon/WepArm/LightArmor.png", UriKind.Relative));
        public BitmapImage MageSpell = new BitmapImage(new Uri("/RTS11;component/Images/Icon/WepArm/MageSpell.png", UriKind.Relative));
        public BitmapImage Sword = new BitmapImage(new Uri("/RTS11;component/Images/Icon/WepArm/Sword.png", UriKind.Relative));
        public BitmapImage WizardSpell = new BitmapImage(new Uri("/RTS11;component/Images/Icon/WepArm/WizardSpell.png", UriKind.Relative));
        public BitmapImage BuildingArmor = new BitmapImage(new Uri("/RTS11;component/Images/Icon/WepArm/BuildingArmor.png", UriKind.Relative));
        public BitmapImage Unarmored = new BitmapImage(new Uri("/RTS11;component/Images/Icon/WepArm/Unarmored.png", UriKind.Relative));
        public BitmapImage Siege = new BitmapImage(new Uri("/RTS11;component/Images/Icon/WepArm/Siege.png", UriKind.Relative));
        public BitmapImage Bite = new BitmapImage(new Uri("/RTS11;component/Images/Icon/WepArm/Bite.png", UriKind.Relative));

        private MyImages()
        {
            animation = new ImageData[13];
            for (int i = 0; i < 13; i++)
            {
                // The file name and the second argument both come from the enum member's name, so
                // a member named X at index i loads ".../Animation/X.png". An index with no named
                // member gives its digits instead.
                animation[i] = new ImageData("/RTS11;component/Images/Animation/" + (Controller.AnimationEnum)i + ".png", (Controller.AnimationEnum)i + "", 1);
            }
        }

        public static MyImages Instance
        {
            get
            {
                // Created lazily on first access and kept for the rest of the run.
                if (instance == null)
                {
                    instance = new MyImages();
                }
                return instance;
            }
        }
    }
}
