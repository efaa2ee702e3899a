/*
 * Draws the game's mouse cursor in two ways. Default, target and scroll-arrow modes use a
 * screen-space image moved by the tt transform. Building placement and area spells use
 * mapAreaGrid, an overlay placed inside the map's scrolled panel and positioned in map
 * coordinates. Each mode method sets the picture, the size and the hot-spot offset (cursorModX/Y),
 * then calls setPos, which moves whichever of the two is active. cursorEnum remembers the chosen
 * mode so that OldMouse, ShowBuildorAoE and DontShowBuildorAoE can restore it. Update colours the
 * building overlay by collision and flags the sprites inside the AoE circle.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using IxdaBex.Helper;
using Vector = IxdaBex.Helper.Vector;
using IxdaBex.Images;
using IxdaBex.Commands;
using IxdaBex.Sprites;
using IxdaBex.Models;
using IxdaBex.Logic;
using System.Collections.Generic;

namespace IxdaBex.Mouse
{
    public partial class CustomCursor : Grid 
    {
        /// <summary>
        /// These static images are loaded once and shared by every instance.
        /// </summary>
        private static ImageSource defaultMouse = new BitmapImage(new System.Uri("/IxdaBex;component/Images/Cursor/Default_Cur.png", System.UriKind.RelativeOrAbsolute));
        private static ImageSource targetMouse = new BitmapImage(new System.Uri("/IxdaBex;component/Images/Cursor/Target_Cur.png", System.UriKind.RelativeOrAbsolute));
        private static ImageSource aoeMouse = new BitmapImage(new System.Uri("/IxdaBex;component/Images/Cursor/AoE_Cur.png", System.UriKind.RelativeOrAbsolute));

        /// <summary>
        /// A straight arrow and a corner arrow, each rotated in steps of 90 degrees, give eight
        /// directions from 0 to 315 in steps of 45.
        /// </summary>
        private static WriteableBitmap Arrow0 = BitmapFactory.New(0,0).FromResource("../Images/Cursor/Arrow_Cur.png");
        private static WriteableBitmap Arrow90 = Arrow0.Clone().Rotate(90);
        private static WriteableBitmap Arrow180 = Arrow0.Clone().Rotate(180);
        private static WriteableBitmap Arrow270 = Arrow0.Clone().Rotate(270);
        private static WriteableBitmap Arrow45 = BitmapFactory.New(0,0).FromResource("../Images/Cursor/Arrow_Corner_Cur.png");
        private static WriteableBitmap Arrow135 = Arrow45.Clone().Rotate(90);
        private static WriteableBitmap Arrow225 = Arrow45.Clone().Rotate(180);
        private static WriteableBitmap Arrow315 = Arrow45.Clone().Rotate(270);

        public enum CursorEnum { Default, Target, Building, AoE }
        
        /// <summary>
        /// The map-space overlay: a grid holding an image, moved by its own TranslateTransform.
        /// </summary>
        private Grid mapAreaGrid;
        private Image mapAreaCursor;
        private TranslateTransform mapAreaTT;
        private bool mapAreaCursorWasAdded = false;

        /// <summary>
        /// lastPos is the last mouse point in this control's coordinates. lastPosBld is the
        /// overlay's top-left corner in map coordinates.
        /// </summary>
        public Point lastPos = new Point();
        public Point lastPosBld = new Point();

        /// <summary>
        /// The offset from the cursor picture's top-left corner to its hot spot. It is subtracted
        /// so that the hot spot lands on the mouse point.
        /// </summary>
        public int cursorModX;
        public int cursorModY;

        public CursorEnum cursorEnum = CursorEnum.Default;

        internal Storyboard storyboard { get { return (Storyboard)Resources["storyboard"]; } }
    
        public CustomCursor()
        {
            // Required to initialize variables
            InitializeComponent();

            // Stretch.None keeps the source's native pixel size instead of scaling it to the
            // Height and Width set later.
            mapAreaCursor = new Image{ Stretch = Stretch.None };

            mapAreaGrid = new Grid
            {
                Visibility = Visibility.Collapsed,
                IsHitTestVisible = false,
            };
            
            // A high Z-index keeps the overlay above the other children of the map panel.
            mapAreaGrid.SetValue(Canvas.ZIndexProperty, 999);

            mapAreaGrid.Children.Add(mapAreaCursor);

            mapAreaTT = new TranslateTransform();
            mapAreaGrid.RenderTransform = mapAreaTT;
        }

        private void setSource(ImageSource src)
        {
            // The same picture goes to the visible image and to the mask's ImageSource, so the two
            // always match.
            this.imgCursor.Source = mask.ImageSource = src;
        }

        public Point getPos()
        {
            // Converts to map coordinates by removing the map's scroll offset and the same
            // 25-pixel vertical offset that setPos uses. For example, lastPos (300,200) with
            // mapTranslate (-100,-50) gives (400,225).
            return lastPos - new Vector(BattleController.mapControl.mapTranslate.X, BattleController.mapControl.mapTranslate.Y + 25);
        }
                
        public void setPos(Point p)
        {
            lastPos = p;

            setPos();
        }

        public void setPos()
        {
            if (mapAreaGrid.Visibility == Visibility.Visible)
            {
                // Example with an 80-pixel building, so both hot-spot offsets are 40, at mouse
                // (430,300) with no scroll: this gives (390,235), which snaps to (360,200). The
                // int cast truncates toward zero, so -50 becomes -40.
                lastPosBld.X = lastPos.X - cursorModX - BattleController.mapControl.mapTranslate.X;
                lastPosBld.Y = lastPos.Y - cursorModY - BattleController.mapControl.mapTranslate.Y - 25;

                if (cursorEnum == CursorEnum.Building)
                {
                    lastPosBld.X = (int)(lastPosBld.X / 40) * 40;
                    lastPosBld.Y = (int)(lastPosBld.Y / 40) * 40;
                }

                mapAreaTT.X = lastPosBld.X;
                mapAreaTT.Y = lastPosBld.Y;
            }
            else
            {
                // In screen-space modes only the hot-spot offset is applied. Map scrolling does
                // not matter here.
                tt.X = lastPos.X - cursorModX;
                tt.Y = lastPos.Y - cursorModY;
            }
        }

        public void DefaultMouse()
        {
            this.Visibility = Visibility.Visible;
            mapAreaGrid.Visibility = Visibility.Collapsed;

            cursorEnum = CursorEnum.Default;

            setSource(defaultMouse);
            Height = 32;
            Width = 32;

            // The hot spot sits one pixel in from the top-left corner of the 32-pixel picture.
            cursorModX = 1;
            cursorModY = 1;

            Background = null;
            Opacity = 1.0;
            setPos();
        }

        public void TargetMouse()
        {
            this.Visibility = Visibility.Visible;
            mapAreaGrid.Visibility = Visibility.Collapsed;

            cursorEnum = CursorEnum.Target;

            setSource(targetMouse);
            Height = 33;
            Width = 33;

            // The 33-pixel target picture has its hot spot at its centre.
            cursorModX = 16;
            cursorModY = 16;

            Background = null;
            Opacity = 1.0;
            setPos();
        }

        /// <summary>
        /// Requires ITargetCmd.staticCmd to be a BuildCmd. Otherwise the as-casts yield null and
        /// the member access throws.
        /// </summary>
        public void BuildingMouse()
        {
            // The overlay is added to the map control only once, on first use by either
            // BuildingMouse or AoEMouse, in the scrolled layer that holds the map image, since its
            // position is in map coordinates.
            if (!mapAreaCursorWasAdded)
            {
                mapAreaCursorWasAdded = true;
                ((Panel)BattleController.mapControl.mapImage.Parent).Children.Add(mapAreaGrid);
            }

            this.Visibility = System.Windows.Visibility.Collapsed;
            mapAreaGrid.Visibility = Visibility.Visible;

            cursorEnum = CursorEnum.Building;

            // The preview uses frame [0,0] of the sprite in player A's colour.
            ImageData data = MyImages.Instance.getSpriteData(BattleController.playerA.spriteColour, (ITargetCmd.staticCmd as BuildCmd).spriteId);

            mapAreaCursor.Source = data.bmp[0,0];

            GlobalSpriteData gsd = GlobalSpriteData.get((ITargetCmd.staticCmd as BuildCmd).spriteId);

            mapAreaCursor.Height = data.frameHeight;
            mapAreaCursor.Width = data.frameWidth;

            // The hot spot is the centre of the square footprint, and the grid is sized to the
            // footprint. The picture is shifted inside it by the sprite data's x and y
            // differences.
            cursorModX = gsd.size / 2;
            cursorModY = gsd.size / 2;

            // The overlay starts green at half opacity. Update turns it red when placement
            // collides.
            mapAreaGrid.Background = MyColors.Green;

            mapAreaGrid.Opacity = 0.5;

            mapAreaGrid.Height = gsd.size;
            mapAreaGrid.Width = gsd.size;
            mapAreaCursor.Margin = new Thickness(data.xDifference(), data.yDifference(), 0, 0);
            
            setPos();
        }

        /// <summary>
        /// Requires ITargetCmd.staticCmd to be a SpellCmd. The spell's diameter sets both the
        /// overlay size and a centred hot spot.
        /// </summary>
        public void AoEMouse()
        {
            if (!mapAreaCursorWasAdded)
            {
                mapAreaCursorWasAdded = true;
                ((Panel)BattleController.mapControl.mapImage.Parent).Children.Add(mapAreaGrid);
            }

            this.Visibility = System.Windows.Visibility.Collapsed;
            mapAreaGrid.Visibility = Visibility.Visible;

            cursorEnum = CursorEnum.AoE;

            int aoeDiameter = (ITargetCmd.staticCmd as SpellCmd).spell.Diameter;

            mapAreaCursor.Source = aoeMouse;

            mapAreaCursor.Height = aoeDiameter;
            mapAreaCursor.Width = aoeDiameter;

            cursorModX = aoeDiameter / 2;
            cursorModY = aoeDiameter / 2;
            
            mapAreaGrid.Background = MyColors.Transparent;

            // Undoes what BuildingMouse set on the shared overlay.
            mapAreaGrid.Opacity = 1.0;
            mapAreaGrid.Height = aoeDiameter;
            mapAreaGrid.Width = aoeDiameter;
            mapAreaCursor.Margin = new Thickness(0);
            
            setPos();
        }

        /// <summary>
        /// Re-applies the mode stored in cursorEnum. For example, this is needed after ArrowMouse,
        /// which changes the picture but never cursorEnum.
        /// </summary>
        public void OldMouse()
        {
            switch (cursorEnum)
            {
                case CursorEnum.Default:
                    DefaultMouse();
                    break;
                case CursorEnum.Target:
                    TargetMouse();
                    break;
                case CursorEnum.Building:
                    BuildingMouse();
                    break;
                case CursorEnum.AoE:
                    AoEMouse();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Each hot spot is placed on the edge or corner the arrow points to. For example, 90 gives
        /// (33,16), the middle of the right edge. Any other angle keeps the previous picture and
        /// hot spot.
        /// </summary>
        public void ArrowMouse(int angle)
        {
            this.Visibility = Visibility.Visible;
            mapAreaGrid.Visibility = Visibility.Collapsed;
            Height = 33;
            Width = 33;

            switch(angle)
            {
                case 0:
                    cursorModX = 16;
                    cursorModY = 0;
                    setSource(Arrow0);
                    break;
                case 90: 
                    cursorModX = 33;
                    cursorModY = 16;
                    setSource(Arrow90);
                    break;
                case 180:
                    cursorModX = 16;
                    cursorModY = 33;
                    setSource(Arrow180);
                    break;
                case 270:
                    cursorModX = 0;
                    cursorModY = 16;
                    setSource(Arrow270);
                    break;
                case 45:
                    cursorModX = 33;
                    cursorModY = 0;
                    setSource(Arrow45);
                    break;
                case 135:
                    cursorModX = 33;
                    cursorModY = 33;
                    setSource(Arrow135);
                    break;
                case 225:
                    cursorModX = 0;
                    cursorModY = 33;
                    setSource(Arrow225);
                    break;
                case 315:
                    cursorModX = 0;
                    cursorModY = 0;
                    setSource(Arrow315);
                    break;
         
            }
  
            Background = null;
            Opacity = 1.0;
            this.SetValue(Canvas.ZIndexProperty, 10);
            setPos();
        }

        /// <summary>
        /// Shows the default picture but puts back the Building or AoE mode, so that ShowBuildorAoE
        /// can bring the overlay back. Other modes are left as they are.
        /// </summary>
        public void DontShowBuildorAoE()
        {
            if (cursorEnum == CursorEnum.Building)
            {
                DefaultMouse();
                cursorEnum = CursorEnum.Building;
            }
            else if(cursorEnum == CursorEnum.AoE)
            {
               DefaultMouse();
               cursorEnum = CursorEnum.AoE;
            }
        }

        public void ShowBuildorAoE()
        {
            if (cursorEnum == CursorEnum.Building)
            {
                BuildingMouse();
            }
            else if(cursorEnum == CursorEnum.AoE)
            {
               AoEMouse(); 
            }
        }

        /// <summary>
        /// Sprites flagged as inside the AoE during the last Update. Their flags are cleared at the
        /// start of the next Update.
        /// </summary>
        List<SpriteModel> aoeSprites = new List<SpriteModel>();

        public void Update()
        {
            // Flags from the previous call are always cleared first, so a sprite that has left the
            // circle is unmarked.
            foreach (SpriteModel s in aoeSprites)
                s.showAoESprite = false;
            aoeSprites.Clear();

            if (cursorEnum == CursorEnum.Building && mapAreaGrid.Visibility == Visibility.Visible)
            {
                // The overlay's centre in map coordinates, found from the snapped top-left corner
                // plus the hot-spot offset.
                var point = lastPosBld + new Vector(cursorModX, cursorModY);

                if (CollisionLogic.BuildingCollision(BuildCmd.FindClosestPeon(point), point, (ITargetCmd.staticCmd as BuildCmd).spriteId, false) == CollisionLogic.BAD) 
                    mapAreaGrid.Background = MyColors.Red;
                else 
                    mapAreaGrid.Background = MyColors.Green;
            }else if (cursorEnum == CursorEnum.AoE && mapAreaGrid.Visibility == Visibility.Visible)
            {
                // The circle's centre is taken from the overlay transform, which is already in map
                // coordinates.
                var point = new Point(mapAreaTT.X + cursorModX, mapAreaTT.Y + cursorModY);

                // A square query narrows the candidates, and then the distance test keeps only
                // those within the circle plus half the sprite's size. For example, with diameter
                // 100 the radius is 50, so a 40-pixel sprite whose centre is 65 away is flagged,
                // because 65 < 70.
                System.Collections.Generic.List<MySprite> candidates = CollisionLogic.CollisionRect(
                    new Helper.FloatRect(point.X - cursorModX, point.Y - cursorModY, mapAreaCursor.Width, mapAreaCursor.Height));
        
                foreach (MySprite s in candidates)
                {
                    if((new Vector(s.Position, point)).Length < cursorModX + s.globalSpriteData.size / 2)
                    {
                        s.spriteModel.showAoESprite = true;
                        aoeSprites.Add(s.spriteModel);
                    }
                }
            }
        }
    }
}
