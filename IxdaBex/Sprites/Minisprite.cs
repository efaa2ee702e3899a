/*
 * Draws one sprite as a small shape on the minimap. The setters only record changes and raise
 * flags. Update builds the shape on its first call and then applies any pending position and
 * visibility, so all UI changes happen in Update. Buildings are drawn as ellipses and other
 * sprites as rectangles. Wood is green, destructables are gray, and everything else uses the
 * owner's select color.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using IxdaBex.Images;
using IxdaBex.DashBoard;

namespace IxdaBex.Sprites
{
    public class Minisprite
    {
        public Shape model;
        float size;

        /// <summary>
        /// Raised only when the value actually changes, so Update touches Visibility only then.
        /// </summary>
        bool visibilityChanged = false;
        private bool _isVisible = true;
        public bool IsVisible
        {
            set
            {
                if (_isVisible != value)
                {
                    _isVisible = value;
                    visibilityChanged = true;
                }
            }
            get
            {
                return _isVisible;
            }
        }
        private MySprite sprite;
        private int z;

        public Minisprite(MySprite sprite, int z)
        {
            this.sprite = sprite;
            this.z = z;
        }

        private Point p;
        bool posChanged = false;

        /// <summary>
        /// Only records the point; the shape moves on the next Update.
        /// </summary>
        public void setPosition(Point p)
        {
            posChanged = true;
            this.p = p;
        }

        bool wasCreated = false;
        public void Update()
        {
            // The shape is built here on the first Update rather than in the constructor.
            if (!wasCreated)
            {
                wasCreated = true;
                if (sprite.spriteType == MySprite.SpriteType.Building)
                {
                    model = new Ellipse();
                }
                else
                {
                    model = new Rectangle();
                }
                if (sprite.globalSpriteData.resourceType == Resource.ResourceType.Wood)
                {
                    model.Fill = MyColors.Green;
                }
                else if (sprite.globalSpriteData.isDestructable)
                {
                    model.Fill = MyColors.Gray;
                }
                else
                {
                    model.Fill = sprite.player.selectColor;
                }
                // Map units divided by MiniMod give minimap units; collisionSize 32 with MiniMod
                // 16 gives a 2 by 2 shape.
                size = (float)(sprite.collisionSize / BattleController.map.MiniMod);
                model.Width = size;
                model.Height = size;
                BattleController.dashboard.minimap.spriteArea.Children.Add(model);
            }
            if (posChanged)
            {
                posChanged = false;
                // Subtracting half the size centres the shape on the scaled point.
                Canvas.SetLeft(model, p.X / BattleController.map.MiniMod - size / 2);
                Canvas.SetTop(model, p.Y / BattleController.map.MiniMod - size / 2);
                // Sprites with a larger Y draw on top, with z shifting the order; Y 100 and z 5
                // give z-index 95.
                Canvas.SetZIndex(model, (int)p.Y - z);
            }
            if (visibilityChanged)
            {
                visibilityChanged = false;
                model.Visibility = _isVisible ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }
}
