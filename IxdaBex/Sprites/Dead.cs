/*
 * Shows a sprite's death at a map position. Flying sprites get only an explosion animation. Other
 * sprites play a death sound and place a death image on the map at z -50. That image then either
 * plays its frames and fades afterwards, or, for the shared building death image, fades at once
 * alongside an explosion. The fade lasts 20000 for buildings and 5000 otherwise, and its
 * completion removes the image.
 */
using System.Windows.Controls;
using IxdaBex.Images;
using IxdaBex.Models;
using IxdaBex.Helper;
using IxdaBex.Sound;

namespace IxdaBex.Sprites
{
    public class Dead
    {
        OpacityAnimation fading;
        MyStoryboard deathAnimation;
        ImageModel model;
        int angle;

        public Dead(System.Windows.Point position, int angle, MySprite sprite)
        {
            this.angle = angle;
            if (sprite.globalSpriteData.isFlying)
            {
                new Animation(Animation.explosionAnimation, sprite.globalSpriteData.size, false, position);
            }
            else
            {
                SoundEffectPlayer.Play(sprite.globalSpriteData.DeathSound, position);
                
                // Buildings scale by their global size; other sprites use the death sheet's frame
                // width.
                float size = sprite.spriteType == MySprite.SpriteType.Building ? sprite.globalSpriteData.size : sprite.spriteStats.deathData.frameWidth;
                model = new ImageModel(sprite.spriteStats.deathData, size, true, -50);
                model.Position = position;

                fading = new OpacityAnimation2(model, 1, 0, sprite.spriteType == MySprite.SpriteType.Building ? 20000 : 5000, false, 1);
                fading.Completed += new OpacityAnimation.CompleteHandler(fading_Completed);
                if (sprite.spriteStats.deathData != MyImages.Instance.bldDeath)
                {
                    // Plays frameX frames at 80 ms each without repeating; 10 frames take 800 ms.
                    deathAnimation = new MyStoryboard(sprite.spriteStats.deathData.frameX, sprite.spriteStats.deathData.frameX - 1, sprite.spriteStats.deathData.frameX * 80, false, false);
                    deathAnimation.frameHandler += new MyStoryboard.FrameHandler(deathAnimation_frameHandler);
                    deathAnimation.Completed += new MyStoryboard.CompleteHandler(deathAnimation_Completed);
                    deathAnimation.Start();
                }
                else
                {
                    fading.Start();
                    new Animation(Animation.explosionAnimation, sprite.globalSpriteData.size, false, position);
                }
            }
        }

        /// <summary>
        /// Fading starts only after the death frames finish, so the image holds its last frame
        /// while it fades.
        /// </summary>
        private void deathAnimation_Completed()
        {
            deathAnimation.Remove();
            fading.Start();
        }

        private void fading_Completed()
        {
            fading.Remove();
            model.Remove();
        }

        /// <summary>
        /// Passes the angle given at construction as the second source argument, where Animation
        /// always passes 0.
        /// </summary>
        private void deathAnimation_frameHandler(int frame)
        {
            model.setSource(frame, angle);
        }
    }
}
