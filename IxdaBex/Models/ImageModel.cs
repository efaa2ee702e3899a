/*
 * Wraps a WPF Image for a map or sprite graphic and applies property changes to it lazily. Game
 * code sets Position, Angle, Opacity, IsVisible and the frame through fields and setSource. The
 * static FullUpdate walks the registry of models. Each Update creates the Image on first use,
 * attaches it to a pending parent, then pushes only the values that changed. Remove is deferred
 * the same way, and the image is detached on the next Update. A model is registered by the
 * constructor when addToMap is true, or by AddToContainer.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using IxdaBex.Helper;
using IxdaBex.Images;
using IxdaBex.Logic;
using IxdaBex.Sprites;

namespace IxdaBex.Models
{
    public class ImageModel
    {
        /// <summary>
        /// Registry walked by FullUpdate and emptied by ReInit.
        /// </summary>
        static List<ImageModel> listImageModel = new List<ImageModel>();
        static int testId = -1;
        /// <summary>
        /// Source of each model's id; it increments for every model created.
        /// </summary>
        static int globalid = 0;

        public Image img;
        public float Angle;

        Point Center = new Point(0,0);

        /// <summary>
        /// Last position written to the canvas; it is compared with Position so unchanged positions
        /// are skipped.
        /// </summary>
        Point _position = new Point(0, 0);
        public Point Position = new Point(0, 0);
        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                // Only a real change raises the flag, so Update re-evaluates visibility, including
                // the fog check, only after IsVisible flips.
                if (value != _isVisible)
                {
                    _isVisible = value;
                    VisibilityChanged = true;
                    return;
                }
            }
        }
        public double Opacity = 1d;
        private bool _isVisible = true;
        bool VisibilityChanged = false;

        int zmod;

        bool frameChanged = false;
        int frame;
        int angle;
        ImageData data;

        float width;
        float height;
        RotateTransform rt;
        /// <summary>
        /// Pending parent canvas; Update adds the image to it once and then sets this to null.
        /// </summary>
        Canvas parent;
        int id;
        bool isInSprite = false;
        VerticalAlignment align;

        public void setSource(int frame,int angle)
        {
            if (this.frame != frame || this.angle != angle)
            {
                frameChanged = true;
                this.frame = frame;
                this.angle = angle;
            }
        }

        public ImageModel(ImageData data,float size, bool addToMap, int zmod)
            : this(data, size, size, addToMap, zmod)
        {

        }

        public ImageModel(ImageData data, float width, float height, bool addToMap, int zmod)
        {
            this.width = width;
            this.height = height;
            this.data = data;
            this.zmod = zmod;

            // Center serves both as the rotation pivot and as the offset for Canvas.Left and Top,
            // so Position refers to the image's middle.
            this.Center = new Point(width / 2f, height / 2f);

            // Map images go on the map's sprite area canvas. Models created with addToMap false
            // stay unregistered until AddToContainer.
            if (addToMap)
            {
                parent = BattleController.mapControl.spriteArea;
                listImageModel.Add(this);
            }

            id = globalid;
            globalid++;
        }

        private void Create()
        {
            rt = new RotateTransform();
            rt.CenterX = Center.X;
            rt.CenterY = Center.Y;
            // The image starts on frame 0, angle 0; a later setSource changes it on the next
            // Update.
            img = new Image()
            {
                Width = width,
                Height = height,
                Source = data.bmp[0, 0],
                RenderTransform = rt,
                IsHitTestVisible = false
            };
        }

        public void AddToContainer(SpriteModel spriteModel, VerticalAlignment align) 
        {
            // Marks the image as a sprite attachment, which changes its alignment, z-order and fog
            // handling in Update.
            isInSprite = true;
            this.align = align;
            parent = spriteModel.Sprite;
            listImageModel.Add(this);
        }

        public void Update() 
        {
            // Removal is handled first and ends the call, so a model removed before its first
            // Update never creates its Image.
            if (remove)
            {
                if (img != null && img.Parent != null)
                    ((System.Windows.Controls.Panel)img.Parent).Children.Remove(img);
                listImageModel.Remove(this);
                remove = false;
                return;
            }

            if (wasCreated == false) 
            {
                wasCreated = true;
                Create();   
            }

            // Runs after Create, so img exists. Clearing parent prevents the same Image from being
            // added twice.
            if (parent != null)
            {
                parent.Children.Add(img);
                parent = null;

                if (isInSprite) 
                {
                    CanvasAlign.setAlign(img, HorizontalAlignment.Center, align);
                    // Sprite attachments use a fixed z-index of 8 within the sprite's canvas.
                    Canvas.SetZIndex(img, 8);
                }
            }

            if (frameChanged)
                this.img.Source = data.bmp[frame, angle];

            if (Opacity != img.Opacity)
            {
                img.Opacity = Opacity;
            }

            if (this.Angle != this.rt.Angle)
            {
                this.rt.Angle = Angle;
            }

            // Example: a 64x32 image has Center (32,16). Position (100,200) gives Left 68, Top 184
            // and ZIndex 200 + zmod, so images lower on the map draw above images higher up.
            if (_position != Position) 
            {
                _position = Position;
                this.img.SetValue(Canvas.LeftProperty, _position.X - Center.X);
                this.img.SetValue(Canvas.TopProperty, _position.Y - Center.Y);
                this.img.SetValue(Canvas.ZIndexProperty, (int)_position.Y + zmod);
                
            }

            if (VisibilityChanged)
            {
                VisibilityChanged = false;
                // Map images are shown only when visible and when CollisionLogic reports the
                // position as outside the fog. Sprite attachments follow IsVisible alone.
                if (isInSprite == false)
                {
                    if (IsVisible)
                    {
                        img.Visibility = CollisionLogic.IsNotUnderFog(_position) ? Visibility.Visible : Visibility.Collapsed;
                        return;
                    }
                    else
                    {
                        img.Visibility = Visibility.Collapsed;
                        return;
                    }
                }
                else
                {
                    img.Visibility = IsVisible ? Visibility.Visible : Visibility.Collapsed;
                }
            }
        }
        bool remove = false;
        bool wasCreated = false;
        public void Remove()
        {
            remove = true;
        }

        public static void FullUpdate()
        {
            foreach (ImageModel imageModel in listImageModel.ToArray())
            {
                imageModel.Update();
            }
        }

        /// <summary>
        /// Only empties the registry; Images already in the visual tree are not detached here.
        /// </summary>
        public static void ReInit() 
        {
            listImageModel.Clear();
        }

    }

    
}
