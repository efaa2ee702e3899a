/*
 * Owns the canvas visual for one map sprite. Setters and mouse handlers only store values and
 * raise change flags. Update, called each frame, runs Create on its first call, then applies just
 * the flagged changes to the child elements: placement and z-order, animation frame, sprite type
 * swap, carried resource, bars, selection ellipse, overlay and building preview. Create builds a
 * layered canvas and adds it, plus a shadow for flyers, to BattleController.mapControl.spriteArea;
 * Remove takes them off again.
 */
using System.Collections.Generic;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using IxdaBex.Helper;
using IxdaBex.Images;
using IxdaBex.Players;
using IxdaBex.Sprites;

namespace IxdaBex.Models
{
    public class SpriteModel
    {
        /// <summary>
        /// Shared zero-size rectangle used while hit testing is off, and before Create sets the
        /// real one.
        /// </summary>
        public static FloatRect nullRectClick = new FloatRect(0, 0, 0, 0);
        FloatRect RectClick;
        public FloatRect HitTestRectangle = nullRectClick;
        public Canvas Sprite;
        private Image realSprite;

        OpacityAnimation targeted;
        private Ellipse selectEllipse;
        private Ellipse shadow;

        private Sprites.PControl hpControl;
        private Sprites.PControl mpControl;

        private Image carryResource;
        public bool isVisible = true;

        public Image futureImg;
        public bool selected;
        private bool isFlying = false;
        private bool isBld = false;
        private Visibility hpVisi = Visibility.Collapsed;
        private Visibility mpVisi = Visibility.Collapsed;

        /// <summary>
        /// Stored here and applied to the canvas only during Update.
        /// </summary>
        private Point _position;
        private bool posChanged = false;
        private bool wasCreated = false;
        Player player;
        SpriteStats spriteStats;
        Image futureImage;
        public int futureImgId;
        public double offset;
        private GradientStop futureGradient;

        /// <summary>
        /// frame picks the column and angle the row of ImageData.bmp[frame, angle].
        /// </summary>
        int frame = 0, angle = 0;
        bool frameChanged = false;

        bool spriteEnumChanged = false;
        /// <summary>
        /// buildingId is -1 unless spriteId is the pre-build id, in which case it names the
        /// building under construction.
        /// </summary>
        int spriteId = 0, buildingId=-1;

        ImageData carryData;
        bool carryVisible = false;
        bool carryChange = false;

        float _selectOpacity = 0f;
        /// <summary>
        /// aoeSprite joins the canvas only when it is first shown.
        /// </summary>
        bool addedAoeSprite = false;
        Image aoeSprite;
        public bool showAoESprite = false;

        public SpriteModel(Players.Player player, SpriteStats spriteStats)
        {
            this.player = player;
            this.spriteStats = spriteStats;
        }
        public void setPosition(Point p)
        {
            posChanged = true;
            _position = p;
        }
        /// <summary>
        /// Create must run first, because every child element used below is made there.
        /// </summary>
        public void Update() //every frame
        {
            if (!wasCreated)
                Create();
            if (isVisible != (Sprite.Visibility == Visibility.Visible))
            {
                Sprite.Visibility = isVisible ? Visibility.Visible : Visibility.Collapsed;
                if (shadow != null)
                    shadow.Visibility = Sprite.Visibility;
            }
            if (posChanged)
            {
                posChanged = false;
                // Buildings are centred vertically using half the width, not half the height;
                // z-index follows Y, so sprites lower on the map draw over those above.
                if (isBld)
                {
                    Canvas.SetLeft(Sprite, _position.X - Sprite.Width / 2);
                    Canvas.SetTop(Sprite, _position.Y - Sprite.Width/2);
                    Canvas.SetZIndex(Sprite, (int)(_position.Y));
                }
                else{
                    Canvas.SetLeft(Sprite, _position.X - Sprite.Width / 2);
                    Canvas.SetTop(Sprite, _position.Y - Sprite.Height / 2);

                    // Flyers get +1000 z so they sit above ground sprites. Their shadow is a
                    // separate map element placed 1.2 shadow heights below the position, at +250
                    // z.
                    if (isFlying)
                    {
                        Canvas.SetZIndex(Sprite, (int)(_position.Y)+1000);
                        Canvas.SetLeft(shadow, _position.X - shadow.Width / 2);
                        Canvas.SetTop(shadow,  _position.Y+shadow.Height*1.2f);
                        Canvas.SetZIndex(shadow, (int)(_position.Y) + 250);
                    }
                    else
                        Canvas.SetZIndex(Sprite, (int)(_position.Y));
                }
            }
            if (frameChanged)
            {
                frameChanged = false;

                // The overlay uses the GreenBackGround sheet at the same frame and angle, so it
                // lines up with the real image.
                realSprite.Source = spriteStats.imageData.bmp[frame, angle];
                aoeSprite.Source = MyImages.Instance.getSpriteData(MyColoredImage.SpriteColour.GreenBackGround, spriteStats.Id).bmp[frame, angle];
                if (carryVisible)
                {
                    carryResource.Source = carryData.bmp[0, angle];
                    // For angle rows 3, 4 and 5 the carried resource goes behind the sprite (z
                    // -1); otherwise it sits at 4, above realSprite's 3.
                    if (angle == 4 || angle == 5 || angle==3)
                        Canvas.SetZIndex(carryResource, -1);
                    else
                        Canvas.SetZIndex(carryResource, 4);
                }
            }
            if (spriteEnumChanged)
            {
                spriteEnumChanged = false;
                ImageData newImageData = MyImages.Instance.getSpriteData(player.spriteColour, spriteId);

                // A pre-build uses the building's size with its image at the canvas origin.
                if (spriteId == GlobalSpriteData.preBuildId) // PreBuilding
                {
                    Canvas.SetLeft(aoeSprite, 0);
                    Canvas.SetTop(aoeSprite, 0);
                    aoeSprite.Width = GlobalSpriteData.get(buildingId).size;
                }
                else
                {
                    Canvas.SetLeft(aoeSprite, newImageData.xDifference());
                    Canvas.SetTop(aoeSprite, newImageData.yDifference());
                    // Units are widened by 40, matching the -20 x offset from xDifference on each
                    // side.
                    aoeSprite.Width = GlobalSpriteData.get(spriteId).size+40;
                }
                // realSprite always copies aoeSprite's placement and width, so both stay aligned.
                Canvas.SetLeft(realSprite, Canvas.GetLeft(aoeSprite));
                Canvas.SetTop(realSprite, Canvas.GetTop(aoeSprite));
                realSprite.Width = aoeSprite.Width;

                realSprite.Source = MyImages.Instance.getSpriteData(player.spriteColour, spriteId).bmp[0, 0];
                aoeSprite.Source = MyImages.Instance.getSpriteData(MyColoredImage.SpriteColour.GreenBackGround, spriteId).bmp[0, 0];

                // During pre-build the stats come from the building, so later frame updates use
                // the building's imageData.
                if (spriteId != GlobalSpriteData.preBuildId)
                    spriteStats = player.getSpriteStats(spriteId);
                else
                    spriteStats = player.getSpriteStats(buildingId);
            }
            // Kept apart from the frame block so hiding the carry image works even when the frame
            // has not changed.
            if (carryChange)
            {
                carryChange = false;
                carryResource.Source = carryData.bmp[0, angle];
                if (angle == 4 || angle == 5||angle==3)
                    Canvas.SetZIndex(carryResource, -1);
                else
                    Canvas.SetZIndex(carryResource, 4);
                carryResource.Visibility = carryVisible ? Visibility.Visible : Visibility.Collapsed;
            }
            // Values are pushed only when they differ, so unchanged frames do no layout work.
            if (hpControl != null)
            {
                hpControl.Update();
                if (hpVisi != hpControl.Visibility)
                    hpControl.Visibility = hpVisi;
            }
            if (mpControl != null)
            {
                if (mpVisi != mpControl.Visibility)
                    mpControl.Visibility = mpVisi;
                mpControl.Update();
            }
            if (selectEllipse.Opacity != _selectOpacity)
                selectEllipse.Opacity = _selectOpacity;


            // When the overlay is on, realSprite drops to half opacity so the overlay shows
            // through.
            if (showAoESprite != (aoeSprite.Visibility == Visibility.Visible))
            {
                if (!addedAoeSprite)
                {
                    addedAoeSprite = true;
                    Sprite.Children.Add(aoeSprite);
                }
                aoeSprite.Visibility = showAoESprite ? Visibility.Visible : Visibility.Collapsed;
                realSprite.Opacity = showAoESprite ? 0.5f : 1f;
            }
            if (isBld)
            {
                // The preview shows the first frame of futureImgId's sheet and is re-placed only
                // when that source changes.
                ImageData data = player.getSpriteStats(futureImgId).imageData;
                if (futureImage.Source != data.bmp[0, 0])
                {
                    futureImage.Source = data.bmp[0, 0];
                    Canvas.SetLeft(futureImage, data.xDifference());
                    Canvas.SetTop(futureImage, data.yDifference());
                    futureImage.Width = data.frameWidth;
                    futureImage.Height = data.frameHeight;
                }
                // offset 0 hides the preview. Otherwise the mask reveals it from the bottom, e.g.
                // offset 0.5 leaves the lower half visible and fading toward the middle.
                if (offset == 0)
                    futureImage.Visibility = Visibility.Collapsed;
                else
                {
                    futureImage.Visibility = Visibility.Visible;
                    if (futureGradient.Offset != offset)
                        futureGradient.Offset = offset;
                }
            }
        }

        /// <summary>
        /// Canvas height is size * 2 - ellipseHeight, e.g. size 64 with ellipseHeight 16 gives 112.
        /// Layers by z: ellipse 1, overlay 2, image 3, carry 4, preview 8, bars 9.
        /// </summary>
        public void Create()
        {
            wasCreated = true;
            GlobalSpriteData spriteData = GlobalSpriteData.get(spriteStats.Id);
            Sprite = new Canvas() { Width = spriteData.size, Height = spriteData.size * 2 - spriteData.ellipseHeight, IsHitTestVisible = false };

            if (spriteData.bldBack != null)
            {
                Image newImage = new Image() { Width = spriteData.size, Height = spriteData.size, Source = spriteData.bldBack };
                Sprite.Children.Add(newImage);
            }

            selectEllipse = new Ellipse() { Width = spriteData.ellipseWidth, Height = spriteData.ellipseHeight, Fill = MyColors.Transparent, Stroke = player.selectColor };
            selectEllipse.Opacity = 0;

            Canvas.SetLeft(selectEllipse, (Sprite.Width - selectEllipse.Width) / 2);
            Canvas.SetTop(selectEllipse, (Sprite.Height - selectEllipse.Height) / 2);
            Canvas.SetZIndex(selectEllipse, 1);
            // Fades the selection ellipse from 0 to 1 over 250; SelectFlash restarts it.
            targeted = new OpacityAnimation(selectEllipse, 0, 1, 250, true, 2);
            Sprite.Children.Add(selectEllipse);

            // Forces the first Update to assign the image sources.
            frameChanged = true;

            aoeSprite = new Image() { Visibility = Visibility.Collapsed, Stretch = Stretch.Fill };
            Canvas.SetZIndex(aoeSprite, 2);
            if (spriteData.spriteType == MySprite.SpriteType.Building)
            {
                Canvas.SetLeft(aoeSprite, spriteStats.imageData.xDifference());
                Canvas.SetTop(aoeSprite, spriteStats.imageData.yDifference());
                // xDifference is -20, so buildings are widened by 40 and shifted left by 20.
                aoeSprite.Width = spriteData.size + spriteStats.imageData.xDifference() * -2f;
            }
            else
            {
                // Non-building overlays keep the default canvas offsets.
                aoeSprite.Width = spriteData.size;
            }

            realSprite = new Image() { Stretch = Stretch.Fill};
            realSprite.Width = aoeSprite.Width;
            Canvas.SetLeft(realSprite, Canvas.GetLeft(aoeSprite));
            Canvas.SetTop(realSprite, Canvas.GetTop(aoeSprite));
            
            Canvas.SetZIndex(realSprite, 3);
            Sprite.Children.Add(realSprite);
            if (spriteData.isWorker())
            {
#region carry ressource
                carryResource = new Image() { Width = spriteData.size, Height = spriteData.size, Visibility = Visibility.Collapsed };
                Canvas.SetZIndex(carryResource, 4);
                Sprite.Children.Add(carryResource);
#endregion
            }

            // Every sprite gets an HP bar except those whose resourceType is Wood.
            if (spriteData.resourceType != Resource.ResourceType.Wood)
            {
                #region HpControl
                hpControl = new Sprites.PControl() { CustomHeight = 6, CustomWidth = spriteData.size - 5 };
                hpControl.setType(PControl.PControlType.Hp);
                Sprite.Children.Add(hpControl);
                CanvasAlign.setAlign(hpControl, HorizontalAlignment.Center, VerticalAlignment.Top);
                Canvas.SetZIndex(hpControl, 9);

                #endregion
            }
            #region mpControl
            // The MP bar exists only when MaxMp is nonzero and sits 6 px down, right under the 6
            // px HP bar.
            if (spriteStats.MaxMp != 0)
            {
                mpControl = new Sprites.PControl() { CustomHeight = 6, CustomWidth = spriteData.size - 5 };
                mpControl.setType(PControl.PControlType.Mp);
                Sprite.Children.Add(mpControl);
                CanvasAlign.setAlign(mpControl, HorizontalAlignment.Center, VerticalAlignment.Top);
                Canvas.SetTop(mpControl, 6);
                Canvas.SetZIndex(mpControl, 9);
            }
            #endregion

            // Buildings are clickable over their full square; units only over a centred box
            // size/1.5 tall and size/3 wide. Example: size 60 gives 40×20 at X 20, Y 10.
            RectClick = new FloatRect(0, 0, 0, 0);
            if (spriteData.spriteType == MySprite.SpriteType.Building)
            {
                RectClick.Height = spriteData.size;
                RectClick.Width = spriteData.size;
            }
            else
            {
                RectClick.Height = (int)(spriteData.size / 1.5);
                RectClick.Width = spriteData.size / 3;
            }
            RectClick.Y = (spriteData.size - RectClick.Height) / 2;
            RectClick.X = (spriteData.size - RectClick.Width) / 2;

            HitTestRectangle = RectClick;


            // The shadow is a map sibling, not a canvas child, so Update positions it in map
            // coordinates.
            BattleController.mapControl.spriteArea.Children.Add(Sprite);
            if (spriteData.isFlying){
                isFlying = true;
                shadow = new Ellipse() { Width = selectEllipse.Width*0.75, Height = selectEllipse.Height*0.75, Fill = MyColors.Shadow };
                BattleController.mapControl.spriteArea.Children.Add(shadow);
            }

            if (spriteData.spriteType == MySprite.SpriteType.Building)
            {
                isBld = true;
#region Building Future Img
                // The mask runs bottom to top, from black at 0 to a transparent stop that Update
                // moves to offset.
                futureImage = new Image() { IsHitTestVisible = false, Visibility = Visibility.Collapsed, OpacityMask = new LinearGradientBrush() { StartPoint = new Point(0.5, 1), EndPoint = new Point(0.5, 0) } };
                ((LinearGradientBrush)futureImage.OpacityMask).GradientStops.Add(new GradientStop() { Color = Colors.Black, Offset = 0 });
                futureGradient = new GradientStop() { Color = Colors.Transparent, Offset = 0 };
                ((LinearGradientBrush)futureImage.OpacityMask).GradientStops.Add(futureGradient);
                Canvas.SetZIndex(futureImage, 8);
                Sprite.Children.Add(futureImage);
#endregion
            }
        }

        public void setSource(int frame, int angle)
        {
            // Only a real change raises the flag, so repeating the same frame costs nothing in
            // Update.
            if (this.frame != frame || this.angle != angle)
            {
                frameChanged = true;
                this.frame = frame;
                this.angle = angle;
            }
        }
        public void setSource(Player player, int spriteId, int buildingId=-1)
        {
            // Lookups in Update use the stored player field, not this argument.
            spriteEnumChanged = true;
            this.spriteId = spriteId;
            this.buildingId = buildingId;
        }

        public void StopCarrying()
        {
            carryChange = true;
            this.carryVisible = false;
        }
        public void Carry(Resource.ResourceType resourceType)
        {
            carryChange = true;
            // Also raises frameChanged, so the carry image picks up the current angle in the frame
            // block.
            frameChanged = true;
            this.carryVisible = true;
            if (resourceType == Resource.ResourceType.Gold)
                carryData = MyImages.Instance.goldCarry;
            else
                carryData = MyImages.Instance.woodCarry;
        }

        /// <summary>
        /// Must follow Create, since targeted and Sprite exist only after it.
        /// </summary>
        public void Remove()
        {
            targeted.Remove();
            BattleController.mapControl.Remove(Sprite);
            if (isFlying)
                BattleController.mapControl.Remove(shadow);
        }

        public void MouseOver()
        {
            setHpVisibility(true);
            setMpVisibility(true);
            selectOpacity(0.5f);
            // The cursor colour is left alone while the building-placement cursor is active.
            if (BattleController.ccursor.cursorEnum != Mouse.CustomCursor.CursorEnum.Building)
            {
                BattleController.ccursor.Background = selectEllipse.Stroke;
                BattleController.ccursor.storyboard.Begin(BattleController.ccursor, true);
            }
        }
        public void MouseLeave()
        {
            setHpVisibility(UserPreference.ShowHp);
            setMpVisibility(UserPreference.ShowMp);
            if (BattleController.ccursor.cursorEnum != Mouse.CustomCursor.CursorEnum.Building)
            {
               BattleController.ccursor.Background = null;
               BattleController.ccursor.storyboard.Stop(BattleController.ccursor);
            }
            selectOpacity(0f);
        }

        public void SelectFlash()
        {
            targeted.Stop();
            targeted.Start();
        }
        public void selectOpacity(float d)
        {
            // A selected sprite always keeps full opacity whatever is passed.
            _selectOpacity = selected ? 1 : d;
        }

        public void SetHitTest(bool value)
        {
            HitTestRectangle = value ? RectClick : nullRectClick;
        }
        public void setHpVisibility(bool isVisible)
        {
            hpVisi = isVisible ? Visibility.Visible : Visibility.Collapsed;
        }
        public void setMpVisibility(bool isVisible)
        {
            mpVisi = isVisible ? Visibility.Visible : Visibility.Collapsed;
        }
        public void setHp(double percent)
        {
            // Before Create there is no bar yet, so the value is dropped.
            if (hpControl != null)
                hpControl.setPercent(percent);
        }
        public void setMp(double percent)
        {
            if (mpControl != null)
                mpControl.setPercent(percent);
        }
    }
}
