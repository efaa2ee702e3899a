/*
 * Canvas that shows the battle map and lets the user scroll it with the arrow keys or with edge
 * flags set when the mouse leaves the page. It also draws a drag-select rectangle and routes
 * clicks either to the sprite under the cursor or to a pending target command. It keeps two
 * low-resolution fog bitmaps that are shared with the minimap. Init must run before Update,
 * updateMapArea and the fog methods, because it creates mapX, mapY and both bitmaps. Update runs
 * every frame: it flushes deferred removals, scrolls the map and tracks the hovered sprite that
 * the click handlers use.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using IxdaBex;
using IxdaBex.Helper;
using Vector = IxdaBex.Helper.Vector;
using IxdaBex.Sprites;
using IxdaBex.Map;
using IxdaBex.Mouse;
using IxdaBex.Images;
using IxdaBex.Players;
using IxdaBex.Logic;
using IxdaBex.Commands;

namespace IxdaBex.Map
{
    public partial class MapControl : Canvas
    {
        /// <summary>
        /// Each fog pixel covers a FOGQUALITY by FOGQUALITY block of map pixels, so a 1000 by 600
        /// map gets a 50 by 30 fog bitmap.
        /// </summary>
        public const int FOGQUALITY = 20;
        private const double mapMove = 0.5;
        public const int mapAreaWidth = 750;
        public const int mapAreaHeight = 400;
        /// <summary>
        /// Camera offsets are zero or negative. With a map 1500 wide, mapX ranges from -750 to 0.
        /// </summary>
        public MinMaxInt mapX; 
        public MinMaxInt mapY;
        public bool goUp = false;
        public bool goDown = false;
        public bool goLeft = false; 
        public bool goRight = false;
        /// <summary>
        /// Half-alpha black that covers every area outside current sight.
        /// </summary>
        private Color partlyTransparent = Color.FromArgb(128, 0, 0, 0);
        private Point startPoint; 
        /// <summary>
        /// Sprites highlighted by the drag in progress; their highlight is cleared before each
        /// recompute.
        /// </summary>
        private List<MySprite> previousSelect = new List<MySprite>();
        /// <summary>
        /// Elements queued by Remove; they are taken off spriteArea at the start of the next
        /// Update.
        /// </summary>
        private List<UIElement> toRemove = new List<UIElement>();
        public WriteableBitmap clearedFogImg;
        public WriteableBitmap fogSrc;
        /// <summary>
        /// Sprite found under the cursor during the last Update; the mapImage click handlers send
        /// their events to it.
        /// </summary>
        private MySprite oldSprite;
        private MySprite newSprite;
        /// <summary>
        /// While set, the next left-button release does not set a command target; every release
        /// resets it.
        /// </summary>
        public bool skipMapControlClick; 
        /// <summary>
        /// Set while a drag selection is in progress so hover highlighting is suppressed.
        /// </summary>
        public bool isMouseDown = false;
        public MapControl()
        {
            InitializeComponent();
            this.MouseLeftButtonDown += new MouseButtonEventHandler(Select_MouseLeftButtonDown);
            // Select_MouseLeftButtonUp and Select_MouseMove are also detached and reattached by
            // the drag handlers.
            this.MouseLeftButtonUp += new MouseButtonEventHandler(Select_MouseLeftButtonUp);
            this.MouseLeftButtonUp += (MapControl_MouseLeftButtonUp);
            this.MouseRightButtonUp +=(ITargetCmd.MapControl_MouseRightButtonUp);
            mapImage.MouseLeftButtonDown += new MouseButtonEventHandler(canvas_MouseLeftButtonDown);
            mapImage.MouseRightButtonUp +=new MouseButtonEventHandler(canvas_MouseRightButtonUp);
        }

        /// <summary>
        /// Uses the sprite hovered at the last Update instead of hit-testing again.
        /// </summary>
        private void canvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if(oldSprite!=null)
                oldSprite.LeftButtonDown();
        }
        private void canvas_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (oldSprite != null)
            {
                // Marking the event handled stops the canvas-level right-button handler attached
                // in the constructor from also acting on it.
                e.Handled = true;
                oldSprite.RightButtonUp();
            }
        }
        /// <summary>
        /// Returns the first visible sprite in getAllSprites order whose hit test contains the
        /// cursor, so the earlier sprite wins where sprites overlap. Returns null if no sprite is
        /// hit.
        /// </summary>
        private MySprite getCurrentSprite()
        {
            Point currentPos = IxdaBex.BattleController.ccursor.getPos();
            foreach (MySprite ms in IxdaBex.BattleController.getAllSprites())
            {
                if (ms.IsVisible && ms.ClickHitTest(currentPos))
                {
                    return ms;
                }
            }
            return null;
        }

        /// <summary>
        /// Acts only while a targeted command is waiting. The position is taken relative to
        /// mapImage, so it is in map coordinates whatever the scroll offset.
        /// </summary>
        void MapControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!skipMapControlClick && IxdaBex.Commands.ITargetCmd.staticCmd != null)
            {
                Point targetPos = e.GetPosition(mapImage);
                IxdaBex.Commands.ITargetCmd.staticCmd.SetTarget(targetPos);
                IxdaBex.Mouse.PointClickAnimation.instance.SetPosition(targetPos);
            }
            skipMapControlClick = false;
        }
        /// <summary>
        /// Ends a drag. The selection is applied only when the drag is longer than 5 pixels, so a
        /// plain click does not replace the selection through an empty rectangle.
        /// </summary>
        void Select_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Point mousePos = e.GetPosition(mapImage);
            isMouseDown = false;
            // Detaches itself and the move handler until the next drag starts.
            MouseMove -= Select_MouseMove;
            MouseLeftButtonUp -= Select_MouseLeftButtonUp;
            this.selectionRect.Visibility = System.Windows.Visibility.Collapsed;
            foreach (MySprite ms in previousSelect)
            {
                ms.spriteModel.selectOpacity(0);
            }
            Vector v = new Vector(mousePos, startPoint);
            if (v.Length > 5)
            {
                FloatRect dragRect = new FloatRect(mousePos, startPoint);
                SelectLogic.SelectRect(CollisionLogic.CollisionRect(dragRect));
            }
           
        }
        void Select_MouseMove(object sender, MouseEventArgs e)
        {
            Point mousePos = e.GetPosition(mapImage);
            // The selection rectangle is a unit shape stretched to the drag extent.
            this.selectionTransform.ScaleX = mousePos.X - startPoint.X;
            this.selectionTransform.ScaleY = mousePos.Y - startPoint.Y;
            // The stroke is divided by the larger scale so the border stays about one pixel wide.
            // A 200 by 50 drag gives a thickness of 1/200.
            if (System.Math.Abs(this.selectionTransform.ScaleX) > System.Math.Abs(this.selectionTransform.ScaleY))
            {
                if (selectionTransform.ScaleX != 0)
                    this.selectionRect.StrokeThickness = 1 / this.selectionTransform.ScaleX;
            }
            else
            {
                if (selectionTransform.ScaleY != 0)
                    this.selectionRect.StrokeThickness = 1 / this.selectionTransform.ScaleY;
            }
            foreach (MySprite ms in previousSelect)
            {
                ms.spriteModel.selectOpacity(0);
            }
            FloatRect dragRect = new FloatRect(mousePos, startPoint);
            // The highlight is recomputed from scratch on each move, so sprites that leave the
            // rectangle lose their highlight.
            previousSelect = CollisionLogic.CollisionRect(dragRect);
            foreach (MySprite ms in previousSelect)
            {
                ms.spriteModel.selectOpacity((float)0.5);
            }
        }
        void Select_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A drag only starts when no targeted command is waiting, so a click in targeting mode
            // reaches MapControl_MouseLeftButtonUp instead.
            if (ITargetCmd.staticCmd == null)
            {
                isMouseDown = true;
                // Removing each handler before adding it keeps a single subscription across
                // repeated presses.
                MouseMove -= Select_MouseMove;
                MouseMove += Select_MouseMove;
                MouseLeftButtonUp -= Select_MouseLeftButtonUp;
                MouseLeftButtonUp += Select_MouseLeftButtonUp;
                this.selectionRect.Visibility = System.Windows.Visibility.Visible;
                startPoint = e.GetPosition(mapImage);
                this.selectionTransform.ScaleX = 1;
                this.selectionTransform.ScaleY = 1;
                this.selectionTranslate.X = startPoint.X;
                this.selectionTranslate.Y = startPoint.Y;
                this.selectionRect.StrokeThickness = 1;
            }
        }

        Minimap minimap { get { return IxdaBex.BattleController.dashboard.minimap; } }
        
        /// <summary>
        /// The camera range is the negative overflow of the map beyond the viewport. The minimap's
        /// vision rectangle is the viewport divided by MiniMod. Both fog bitmaps are map size
        /// divided by FOGQUALITY and are stretched to full map size. clearedFogImg starts fully
        /// opaque black and is never reset elsewhere.
        /// </summary>
        public void Init()
        {
            this.spriteArea.Children.Clear();
            toRemove.Clear();
            mapX = new MinMaxInt(-IxdaBex.BattleController.map.width + mapAreaWidth, 0);
            mapY = new MinMaxInt(-IxdaBex.BattleController.map.height + mapAreaHeight, 0);
            minimap.rectVision.Width = mapAreaWidth / (IxdaBex.BattleController.map.MiniMod);
            minimap.rectVision.Height = mapAreaHeight / (IxdaBex.BattleController.map.MiniMod);
            this.mapImage.Source = IxdaBex.BattleController.map.GenerateMap();
            minimap.mapImage.Source = this.mapImage.Source;
            fogSrc = BitmapFactory.New(IxdaBex.BattleController.map.width / FOGQUALITY, IxdaBex.BattleController.map.height / FOGQUALITY);
            dynamicFog.Height = IxdaBex.BattleController.map.height;
            dynamicFog.Width = IxdaBex.BattleController.map.width;
            dynamicFog.Source = fogSrc;
            this.minimap.dynamicFog.Source = fogSrc;
            clearedFogImg = BitmapFactory.New(IxdaBex.BattleController.map.width / FOGQUALITY, IxdaBex.BattleController.map.height / FOGQUALITY);
            clearedFog.Height = IxdaBex.BattleController.map.height;
            clearedFog.Width = IxdaBex.BattleController.map.width;
            clearedFogImg.Clear(Colors.Black);
            this.clearedFog.Source = clearedFogImg;
            minimap.clearedFog.Source = this.clearedFog.Source;
        }
        /// <summary>
        /// The minimap offset is the camera offset divided by -MiniMod: mapX -280 with MiniMod 10
        /// gives 28.
        /// </summary>
        public void updateMapArea()
        {
            mapTranslate.X = mapX;
            mapTranslate.Y = mapY;
            this.minimap.tt.X = (int)mapX / -(IxdaBex.BattleController.map.MiniMod);
            this.minimap.tt.Y = (int)mapY / -(IxdaBex.BattleController.map.MiniMod);
        }
        /// <summary>
        /// Sets edge-scroll flags when the pointer leaves within 50 pixels of an edge; the flags
        /// persist until battlePage_MouseEnter. The bottom threshold is mapAreaHeight + 100, which
        /// is 500. A vertical direction overrides a horizontal one, and then corners take a
        /// diagonal angle: (20, 30) sets left and up, giving 315.
        /// </summary>
        public void battlePage_MouseLeave(Point pts)
        {
            int mangle = -1;


            if (pts.X < 50)
            {
                goLeft = true;
                mangle = 270;
            }
            else if (pts.X > mapAreaWidth - 50)
            {
                goRight = true;
                mangle = 90;
            }
            if (pts.Y < 50)
            {
                goUp = true;
                mangle = 0;
            }
            else if (pts.Y > mapAreaHeight + 100)
            {
                goDown = true;
                mangle = 180;
            }
            if (goUp && goRight)
                mangle = 45;
            else if (goUp && goLeft)
                mangle = 315;
            else if (goDown && goRight)
                mangle = 135;
            else if (goDown && goLeft)
                mangle = 225;
            if (mangle != -1)
            {
                IxdaBex.BattleController.ccursor.ArrowMouse(mangle);
            }
        }
        /// <summary>
        /// Clears the edge flags and the arrow-key presses so scrolling stops when the pointer
        /// comes back, then restores the cursor.
        /// </summary>
        public void battlePage_MouseEnter()
        {
            goLeft = false;
            goRight = false;
            goUp = false;
            goDown = false;
            IxdaBex.BattleController.keyHandler.ClearKeyPresses(Key.Left);
            IxdaBex.BattleController.keyHandler.ClearKeyPresses(Key.Right);
            IxdaBex.BattleController.keyHandler.ClearKeyPresses(Key.Up);
            IxdaBex.BattleController.keyHandler.ClearKeyPresses(Key.Down);
            IxdaBex.BattleController.ccursor.OldMouse();
        }
        public void Update()
        {
            // Iterates over a copy because entries are removed from toRemove inside the loop.
            foreach (UIElement uie in new List<UIElement>(toRemove))
            {
                this.spriteArea.Children.Remove(uie);
                toRemove.Remove(uie);
            }
            // No scrolling or hover tracking while the drag rectangle is shown.
            if (this.selectionRect.Visibility == Visibility.Visible)
                return;
            // Computed as 0.5 times BattleController.ms divided by gameSpeed, then truncated: ms
            // 32 with gameSpeed 2 gives 8 pixels.
            int mapMoveCalc = (int)((mapMove * BattleController.ms) / (double)UserPreference.gameSpeed);
            if (IxdaBex.BattleController.keyHandler.IsKeyPressed(Key.Left) || IxdaBex.BattleController.keyHandler.IsKeyPressed(Key.Right) || IxdaBex.BattleController.keyHandler.IsKeyPressed(Key.Up) || IxdaBex.BattleController.keyHandler.IsKeyPressed(Key.Down) || goLeft || goRight || goUp || goDown)
            {
                // Increasing mapX shifts the map right, which reveals its left side.
                if (IxdaBex.BattleController.keyHandler.IsKeyPressed(Key.Left) || goLeft)
                    mapX.value += (mapMoveCalc);
                if (IxdaBex.BattleController.keyHandler.IsKeyPressed(Key.Right) || goRight)
                    mapX.value -= (mapMoveCalc);
                if (IxdaBex.BattleController.keyHandler.IsKeyPressed(Key.Up) || goUp)
                    mapY.value += (mapMoveCalc);
                if (IxdaBex.BattleController.keyHandler.IsKeyPressed(Key.Down) || goDown)
                    mapY.value -= (mapMoveCalc);
                updateMapArea();
            }

            // MouseOver fires only when the hovered sprite changes and no drag is in progress.
            // MouseLeave fires on the previous sprite whenever the hovered sprite changes.
            newSprite = getCurrentSprite();
            if (newSprite != null && newSprite != oldSprite && !isMouseDown)
                newSprite.spriteModel.MouseOver();

            if (oldSprite != null && newSprite != oldSprite)
                oldSprite.spriteModel.MouseLeave();


            oldSprite = newSprite;
        }
        /// <summary>
        /// fogSrc is reset on every call and then has a circle cleared around each of playerA's
        /// sprites, so it shows current sight only. clearedFogImg is never reset here, so its
        /// circles add up into the explored area.
        /// </summary>
        public void UpdateFogOfWar()
        {
            fogSrc.Clear(partlyTransparent);
            
            foreach(MySprite ms in IxdaBex.BattleController.playerA.allSprites)
            {
                ms.fogSight.setPosition(ms.Position);
                fogSrc.FillEllipseCentered(ms.fogSight.X, ms.fogSight.Y, ms.fogSight.Radius, ms.fogSight.Radius, Colors.Transparent);
            }

            this.fogSrc.Invalidate();

            foreach (MySprite ms in IxdaBex.BattleController.playerA.allSprites)
            {
                ms.fogSight.setPosition(ms.Position);
                clearedFogImg.FillEllipseCentered(ms.fogSight.X, ms.fogSight.Y, ms.fogSight.Radius, ms.fogSight.Radius, Colors.Transparent);
            }
            clearedFogImg.Invalidate();
        }
        /// <summary>
        /// Alpha 255 means the point was never cleared. Map coordinates are scaled down by
        /// FOGQUALITY: (430, 95) reads pixel (21, 4).
        /// </summary>
        public bool UnderDeepFog(double x, double y)
        {
            return (this.clearedFogImg.GetPixel((int)(x / FOGQUALITY), (int)(y / FOGQUALITY)).A == 255);
        }
        /// <summary>
        /// Any nonzero alpha counts, so this is true anywhere outside current sight.
        /// </summary>
        public bool UnderLightFog(double x, double y)
        {
            return !(this.fogSrc.GetPixel((int)(x / FOGQUALITY), (int)(y / FOGQUALITY)).A == 0);
        }
        /// <summary>
        /// Centres the viewport on Position. (1000, 600) gives mapX -(1000 - 375) = -625 and mapY
        /// -(600 - 200) = -400.
        /// </summary>
        public void FocusOnPoint(Point Position)
        {
            mapX.value = (int)(Position.X - MapControl.mapAreaWidth / 2) * -1;
            mapY.value = (int)(Position.Y - MapControl.mapAreaHeight / 2) * -1;
            updateMapArea();
        }
        /// <summary>
        /// Removal is deferred until the next Update.
        /// </summary>
        public void Remove(UIElement uielem)
        {
            this.toRemove.Add(uielem);
        }
    }
}
