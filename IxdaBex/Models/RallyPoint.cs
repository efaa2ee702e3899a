/*
 * A building's rally marker, which is either attached to a target sprite or placed at a map point.
 * The setters only record what changed, in the flags ParentChanged, VisibilityChanged and remove.
 * Update applies those changes to the WPF tree and creates the Image on its first call, so nothing
 * shows until Update runs. While the target is the owning building itself, the marker is forced
 * hidden.
 */
using System.Windows;
using System.Windows.Controls;
using IxdaBex.Sprites;
using IxdaBex.Helper;
using IxdaBex.Images;

namespace IxdaBex.Models
{
    public class RallyPoint
    {
        private MySprite targetSprite;
        private MySprite parentBuilding;
        private Point position;

        private Image model;

        private bool _isVisible = false;
        /// <summary>
        /// While the target is the owning building, any assignment hides the marker. Otherwise,
        /// only a real change of value raises VisibilityChanged. A map-point target (null) counts
        /// as different from the building.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                if (targetSprite != parentBuilding)
                {
                    if (value != _isVisible)
                    {
                        _isVisible = value;
                        VisibilityChanged = true;
                    }
                }
                else if (_isVisible)
                {
                    _isVisible = false;
                    VisibilityChanged = true;
                }
            }
        }

        /// <summary>
        /// Starts targeting its own building, so the marker stays hidden until setSprite or
        /// setPoint is called.
        /// </summary>
        public RallyPoint(MySprite targetSprite)
        {
            parentBuilding = targetSprite;
            this.targetSprite = targetSprite;
        }

        /// <summary>
        /// Pointing back at the owning building hides the marker through the IsVisible setter.
        /// </summary>
        public void setSprite(MySprite targetSprite)
        {
            ParentChanged = true;
            this.targetSprite = targetSprite;
            IsVisible = true;
        }

        /// <summary>
        /// Visibility is turned on later, when Update applies ParentChanged.
        /// </summary>
        public void setPoint(Point p)
        {
            ParentChanged = true;
            targetSprite = null;
            position = p;
        }

        private bool VisibilityChanged = false;
        private bool ParentChanged = false;
        private bool wasCreated = false;
        private bool remove = false;

        public void Update()
        {
            // Created once, hidden, with the icon for the building owner's player. Every later
            // step uses model, so Update must run before any other use.
            if (wasCreated == false)
            {
                wasCreated = true;
                model = new Image()
                {
                    Width = 24,
                    Height = 36,
                    Source = MyImages.Instance.getRallyPts(parentBuilding.player),
                    Visibility = Visibility.Collapsed
                };
            }

            if (ParentChanged)
            {
                ParentChanged = false;

                // A WPF element can have only one parent panel, so it is detached before being
                // added elsewhere.
                if (model.Parent != null)
                {
                    ((Panel)model.Parent).Children.Remove(model);
                }

                IsVisible = true;

                if (targetSprite == null)
                {
                    // Centred on the point. For example, the point (200, 300) gives left 188, top
                    // 282 and z-index 400.
                    BattleController.mapControl.spriteArea.Children.Add(model);
                    Canvas.SetLeft(model, position.X - model.Width / 2);
                    Canvas.SetTop(model, position.Y - model.Height / 2);
                    Canvas.SetZIndex(model, (int)position.Y + 100);
                }
                else
                {
                    // Added as a child of the target's sprite panel so it moves with the sprite.
                    // It sits bottom-left on buildings and top-centre on other sprites.
                    targetSprite.spriteModel.Sprite.Children.Add(model);

                    if (targetSprite.spriteType == MySprite.SpriteType.Building)
                    {
                        CanvasAlign.setAlign(model, HorizontalAlignment.Left, VerticalAlignment.Bottom);
                    }
                    else
                    {
                        CanvasAlign.setAlign(model, HorizontalAlignment.Center, VerticalAlignment.Top);
                    }
                    Canvas.SetZIndex(model, 10);
                }
            }

            // Runs after reparenting, so the IsVisible = true set in the block above takes effect
            // in this same Update.
            if (VisibilityChanged)
            {
                VisibilityChanged = false;
                model.Visibility = (IsVisible ? Visibility.Visible : Visibility.Collapsed);
            }

            // Handled last, so removal wins even if the marker was attached earlier in this same
            // Update. The model is kept, so a later setSprite or setPoint followed by Update adds
            // it back.
            if (remove)
            {
                remove = false;
                if (model.Parent != null)
                {
                    ((Panel)model.Parent).Children.Remove(model);
                }
            }
        }

        public void Remove()
        {
            remove = true;
        }
    }
}
