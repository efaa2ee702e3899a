/*
 * Implements a dashboard command button: a Grid whose content control raises caller-supplied left
 * and right click callbacks, with optional overlays for an autocast animation, a cooldown shade
 * and a number badge. Callers bind it with LeftClick, which also shows it and sets the icon, and
 * optionally RightClick, and return it to a hidden, unbound state with Reset. A mouse click fires
 * only when press and release land on the same button, tracked through the static preClicked field
 * that every instance shares. AddOverlays must run before setAutocast and SetCooldown do anything,
 * since both skip their work while their images are null.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using IxdaBex.Logic;
using IxdaBex.Sprites;
using System.Windows.Media.Imaging;
using IxdaBex.Images;
using IxdaBex.Helper;
using IxdaBex.Spells;


namespace IxdaBex.DashBoard {
    public partial class CustomButton : Grid {
        public delegate void ClickHandler();
        private ClickHandler LeftClickEvent;
        private ClickHandler RightClickEvent;
        public ClickHandler MouseEnterEvent;
        /// <summary>
        /// Button that last received a press and has not yet seen a matching release; there is one
        /// slot for all instances, so a press on one button followed by a release on another fires
        /// nothing.
        /// </summary>
        public static CustomButton preClicked;
        private static ImageSource borderNormal = new BitmapImage(new Uri("/IxdaBex;component/Images/Button/NormalBorder.png", UriKind.Relative));
        private static ImageSource borderAutocastable = new BitmapImage(new Uri("/IxdaBex;component/Images/Button/AutocastBorder.png", UriKind.Relative));
        /// <summary>
        /// Five frames cut once from the sprite sheet and shared by every button; the storyboard's
        /// frame index picks one of them.
        /// </summary>
        private static WriteableBitmap[] autocastAnimation = getAutocastAnimation();
        private MyStoryboard autocastEnable;
        private Image imgAutocast;
        private Image imgCooldown;
        bool autocastEnabled = false;

        Border borderNumber;
        TextBlock txtNumber;

        Storyboard storyPressed { get { return (Storyboard)Resources["storyPressed"]; } }

        /// <summary>
        /// Splits the horizontal strip into five square frames whose side equals the sheet height:
        /// with a 32-pixel-high sheet, frame 2 is the 32x32 square starting at x = 64.
        /// </summary>
        static WriteableBitmap[] getAutocastAnimation() {
            WriteableBitmap all = BitmapFactory.New(0, 0).FromResource("../Images/Button/autocasting.png");
            WriteableBitmap[] anim = new WriteableBitmap[5];
            for (int frame = 0; frame < 5; frame++) {
                anim[frame] = all.Crop(frame * (all.PixelHeight), 0, all.PixelHeight, all.PixelHeight);
            }

            return anim;
        }

        public CustomButton() {
            InitializeComponent();

            this.MouseEnter += new MouseEventHandler(CustomButton_MouseEnter);
            this.MouseLeave += new MouseEventHandler(CustomButton_MouseLeave);

            this.backgroundBrush.ImageSource = borderNormal;
        }

        /// <summary>
        /// Adds the autocast and cooldown images above the content; they ignore hit testing so
        /// clicks still reach the content control. Their ZIndex values keep them under the number
        /// badge, which uses 5.
        /// </summary>
        public void AddOverlays() {
            imgAutocast = new Image() { Visibility = System.Windows.Visibility.Collapsed, IsHitTestVisible = false };
            Canvas.SetZIndex(imgAutocast, 2);
            this.Children.Add(imgAutocast);
            autocastEnable = new MyStoryboard(5, 4, 500, true, true);
            autocastEnable.frameHandler += new MyStoryboard.FrameHandler(autocastEnable_frameHandler);

            imgCooldown = new Image() { Visibility = System.Windows.Visibility.Collapsed, IsHitTestVisible = false, Opacity = 0.5};
            Canvas.SetZIndex(imgCooldown, 4);
            this.Children.Add(imgCooldown);
        }

        /// <summary>
        /// Called by the storyboard on each tick to swap in the current autocast frame.
        /// </summary>
        void autocastEnable_frameHandler(int frame) {
            this.imgAutocast.Source = autocastAnimation[frame];
        }


        public void ShowBorder(bool show) {
            this.border.Visibility = show ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Disabling the content control stops its mouse handlers from firing, and rectDisabled
        /// shades the button to show that state.
        /// </summary>
        public void setEnable(bool value) {
            this.contentCtrl.IsEnabled = value;
            rectDisabled.Visibility = value ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
        }

        public void setAutocast(bool value) {
            // Does nothing before AddOverlays or when the state is unchanged, so repeated calls
            // with the same value don't restart the animation.
            if (imgAutocast != null && value != autocastEnabled) {
                autocastEnabled = value;
                if (value) {
                    autocastEnable.Start();
                    this.imgAutocast.Visibility = System.Windows.Visibility.Visible;
                } else {
                    autocastEnable.Stop();
                    this.imgAutocast.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }


        /// <summary>
        /// Detaches all four mouse handlers, restores the normal border, clears cooldown and
        /// autocast and re-enables the button. LeftClick and RightClick attach handlers on every
        /// call, so each rebinding is meant to follow a Reset to keep one handler per event.
        /// </summary>
        public void Reset() {
            this.Visibility = System.Windows.Visibility.Collapsed;
            ShowBorder(false);
            setAutocast(false);
            this.contentCtrl.MouseLeftButtonDown -= CustomButton_MouseLeftButtonDown;
            this.contentCtrl.MouseLeftButtonUp -= CustomButton_MouseLeftButtonUp;
            this.contentCtrl.MouseRightButtonDown -= CustomButton_MouseRightButtonDown;
            this.contentCtrl.MouseRightButtonUp -= CustomButton_MouseRightButtonUp;
            this.backgroundBrush.ImageSource = borderNormal;
            SetCooldown(0);
            this.setEnable(true);
        }

        /// <summary>
        /// Shows the button, stores the callback and icon, and attaches the press/release pair that
        /// drives the click.
        /// </summary>
        public void LeftClick(ClickHandler LeftClickEvent, BitmapImage src) {
            this.Visibility = System.Windows.Visibility.Visible;
            this.LeftClickEvent = LeftClickEvent;
            this.contentCtrl.MouseLeftButtonDown += CustomButton_MouseLeftButtonDown;
            this.contentCtrl.MouseLeftButtonUp += CustomButton_MouseLeftButtonUp;

            this.imgIcon.Source = src;
        }


        /// <summary>
        /// Binds the right-click callback and switches to the autocastable border, which Reset
        /// changes back.
        /// </summary>
        public void RightClick(ClickHandler RightClickEvent) {
            this.RightClickEvent = RightClickEvent;
            this.contentCtrl.MouseRightButtonDown += CustomButton_MouseRightButtonDown;
            this.contentCtrl.MouseRightButtonUp += CustomButton_MouseRightButtonUp;
            this.backgroundBrush.ImageSource = borderAutocastable;
        }
        /// <summary>
        /// Fires the left callback directly, with no press animation or press tracking; it needs a
        /// callback already set by LeftClick.
        /// </summary>
        public void ClickLeft() {
            LeftClickEvent();
        }

        /// <summary>
        /// Creates the bottom-right badge on first use and reuses it afterwards. A zero hides the
        /// badge, though its text is still set to "0".
        /// </summary>
        public void SetNumber(int num) {
            if (borderNumber == null) {
                txtNumber = new TextBlock() { TextAlignment = System.Windows.TextAlignment.Left, Foreground = MyColors.White };
                borderNumber = new Border() { Height = 18, Width = 18, VerticalAlignment = System.Windows.VerticalAlignment.Bottom, HorizontalAlignment = System.Windows.HorizontalAlignment.Right, Style = Application.Current.Resources["customBorder"] as Style, BorderThickness = new Thickness(2), Background = MyColors.Black};
                Canvas.SetZIndex(borderNumber, 5);
                borderNumber.Child = txtNumber;
                this.Children.Add(borderNumber);
            }

            borderNumber.Visibility = num == 0 ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
            txtNumber.Text = num.ToString();
        }

        /// <summary>
        /// Zero hides the shade; any other value shows a darkened image from
        /// MyImages.getDarkPercent. Before AddOverlays the call is ignored.
        /// </summary>
        public void SetCooldown(double percent) {
            if (imgCooldown != null) {
                if (percent == 0) {
                    imgCooldown.Visibility = System.Windows.Visibility.Collapsed;
                } else {
                    imgCooldown.Visibility = System.Windows.Visibility.Visible;
                    imgCooldown.Source = MyImages.getDarkPercent(percent);
                }
            }
        }

        void CustomButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            preClicked = this;
            // Stopping first and then beginning as controllable restarts the pressed animation
            // from its start and lets the later Stop calls halt it.
            this.storyPressed.Stop(this);
            this.storyPressed.Begin(this, true);
        }
        void CustomButton_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            this.storyPressed.Stop(this);
            // Only a release on the button that took the press fires the callback; clearing
            // preClicked first keeps one press from firing twice.
            if (preClicked == this) {
                preClicked = null;
                LeftClickEvent();
            }
        }

        void CustomButton_MouseRightButtonDown(object sender, MouseButtonEventArgs e) {
            preClicked = this;
            this.storyPressed.Stop(this);
            this.storyPressed.Begin(this, true);
        }
        void CustomButton_MouseRightButtonUp(object sender, MouseButtonEventArgs e) {
            this.storyPressed.Stop(this);
            if (preClicked == this) {
                preClicked = null;
                RightClickEvent();
            }
        }

        void CustomButton_MouseLeave(object sender, MouseEventArgs e) {
            this.storyPressed.Stop(this);
        }
        /// <summary>
        /// Re-entering while this button still holds the press replays the pressed look that
        /// MouseLeave stopped, and releasing here still clicks.
        /// </summary>
        void CustomButton_MouseEnter(object sender, MouseEventArgs e) {
            if (MouseEnterEvent != null) {
                MouseEnterEvent();
            }

            if (preClicked == this) {
                this.storyPressed.Stop(this);
                this.storyPressed.Begin(this, true);
            }
        }
    }
}
