/*
 * Keeps a frozen image of a sprite on the map and minimap that appears once the real sprite has
 * been seen and then drops out of view. Instances made with isNotMain set join a static registry.
 * FullUpdate builds each image once the real sprite has a visual and applies pending visibility
 * changes. After StartUpdate, FullAsyncUpdate removes an instance once its recorded point is no
 * longer under fog. ReInit empties the registry.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using IxdaBex.Images;
using IxdaBex.Logic;
using IxdaBex.Helper;
using IxdaBex.Map;
using IxdaBex.Players;

namespace IxdaBex.Sprites
{
    public class FogSprite
    {
        static List<FogSprite> fogSprites = new List<FogSprite>();

        MySprite s;
        Canvas fogImage;
        Minisprite minisprite;

        Point hitTestPoint;

        bool deleteUpdate;

        bool wasRealVisible;    // if realsprite has been visible, then permanent fog, on else moving fog
        bool visibilityChanged;
        bool wasCreated;
        bool isVisible;

        /// <summary>
        /// With isNotMain false nothing is stored or registered, so the static updates never reach
        /// the instance.
        /// </summary>
        public FogSprite(bool isNotMain, MySprite s)
        {
            if (isNotMain)
            {
                this.s = s;
                FogSprite.fogSprites.Add(this);
            }
        }

        /// <summary>
        /// Nothing changes until the real sprite has been visible once. After that the image shows
        /// exactly when the real sprite is hidden: true then false sets isVisible to false then
        /// true, each time raising visibilityChanged for the next Update.
        /// </summary>
        public void UpdateVisibility(bool isRealVisible)
        {
            if (isRealVisible)
            {
                wasRealVisible = true;
            }

            if ((wasRealVisible) && (this.isVisible != (!isRealVisible)))
            {
                visibilityChanged = true;
                this.isVisible = !isRealVisible;
            }
        }

        public void StartUpdate()
        {
            deleteUpdate = true;
        }

        /// <summary>
        /// Creation waits for spriteModel.Sprite, since it copies that element's position and
        /// z-index.
        /// </summary>
        private void Update()
        {
            if (!wasCreated)
            {
                if (s.spriteModel.Sprite != null)
                {
                    Creation();
                }
                else
                    return;
            }

            if (visibilityChanged)
            {
                visibilityChanged = false;
                minisprite.IsVisible = isVisible;
                fogImage.Visibility = isVisible ? Visibility.Visible : Visibility.Collapsed;
            }


            minisprite.Update();
        }

        /// <summary>
        /// Removal happens only after StartUpdate and tests the point stored at creation, not the
        /// sprite's current position.
        /// </summary>
        private void AsyncUpdate()
        {
            if (deleteUpdate)
            {
                if (CollisionLogic.IsNotUnderFog(this.hitTestPoint))
                {
                    BattleController.mapControl.Remove(fogImage);
                    BattleController.dashboard.minimap.Remove(minisprite.model);
                    FogSprite.fogSprites.Remove(this);
                }
            }
        }

        public static void ReInit()
        {
            FogSprite.fogSprites.Clear();
        }

        public static void FullUpdate()
        {
                foreach (var fs in FogSprite.fogSprites.ToArray())
                {
                    fs.Update();
                }
        }

        public static void FullAsyncUpdate()
        {
            // Iterates a copy because AsyncUpdate can remove entries from the registry.
            foreach (var fs in FogSprite.fogSprites.ToArray())
            {
                fs.AsyncUpdate();
            }
        }

        /// <summary>
        /// Builds a collapsed canvas holding the building backdrop, when one exists, and the first
        /// animation frame, offset for buildings. It is placed at the real sprite's position and
        /// z-index. The minimap marker starts hidden, and hitTestPoint fixes the spot that
        /// AsyncUpdate later checks.
        /// </summary>
        public void Creation()
        {
            this.wasCreated = true;
            MyImages.Instance.getSpriteData(s.player.spriteColour, s.spriteStats.Id);

            // physical part
            fogImage = new Canvas();
            fogImage.Visibility = Visibility.Collapsed;

            if (s.globalSpriteData.bldBack != null)
            {
                Image p_bldBack = new Image
                {
                    Width = s.globalSpriteData.size,
                    Height = s.globalSpriteData.size,
                    Source = s.globalSpriteData.bldBack
                };
                fogImage.Children.Add(p_bldBack);
            }

            {
                Image p_anim = new Image
                {
                    Stretch = System.Windows.Media.Stretch.Uniform,
                    Source = s.spriteStats.imageData.bmp[0, 0],
                };
                if (s.globalSpriteData.spriteType == MySprite.SpriteType.Building)
                {
                    Canvas.SetLeft(p_anim, s.spriteStats.imageData.xDifference());
                    Canvas.SetTop(p_anim, s.spriteStats.imageData.yDifference());
                }

                fogImage.Children.Add(p_anim);

                // Set the position of the fog image
                Canvas.SetLeft(fogImage, Canvas.GetLeft(s.spriteModel.Sprite));
                Canvas.SetTop(fogImage, Canvas.GetTop(s.spriteModel.Sprite));
                Canvas.SetZIndex(fogImage, Canvas.GetZIndex(s.spriteModel.Sprite));

                // Add it
                BattleController.mapControl.spriteArea.Children.Add(fogImage);


                // minimap part
                minisprite = new Minisprite(s, -500);

                minisprite.setPosition(s.Position);
                minisprite.IsVisible = false;
                minisprite.Update();

                hitTestPoint = s.Position;
            }
        }
    }
}
