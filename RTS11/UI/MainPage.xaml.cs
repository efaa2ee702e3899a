/*
 * Hosts the root page. It hides the system pointer in favour of a custom cursor that follows the
 * mouse, and it loops two music tracks and switches between them. It also passes its battle page
 * parts to BattleController.Init, which has to run after InitializeComponent because it uses the
 * named child elements.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using IxdaBex;
using RTS11.Players;
using IxdaBex.Mouse;
using IxdaBex.DashBoard;
using IxdaBex.Map;

namespace RTS11.UI
{
    public partial class MainPage : Grid
    {
        public MainPage()
        {
            this.InitializeComponent();
            // The custom cursor is drawn in place of the hidden pointer and is moved by
            // mainPage_MouseMove using coordinates relative to this page.
            this.Cursor = System.Windows.Input.Cursors.None;
            customCursor.DefaultMouse();
            this.MouseMove += new MouseEventHandler(mainPage_MouseMove);
            this.MouseRightButtonDown += LayoutRoot_MouseRightButtonDown;
            Controller.currentPage = this.mainMenu;
            BattleMusic.MediaEnded += BattleMusic_MediaEnded;
            MainMusic.MediaEnded += BattleMusic_MediaEnded;
            BattleMusic.Volume = UserPreference.musicVolume;
            MainMusic.Volume = UserPreference.musicVolume;
            BattleController.Init(this, battlePage.mapControl, battlePage.dashboard, customCursor);
        }

        /// <summary>
        /// Both tracks share this handler, and Stop rewinds to the start, so calling Play again
        /// loops the track.
        /// </summary>
        private void BattleMusic_MediaEnded(object sender, RoutedEventArgs e)
        {
            var track = (MediaElement)sender;
            track.Stop();
            track.Play();
        }

        /// <summary>
        /// true switches from the menu track to the battle track and false does the reverse,
        /// stopping the other track so that only one plays.
        /// </summary>
        public void StartBattleMusic(Boolean value)
        {
            if (value)
            {
                MainMusic.Stop();
                BattleMusic.Play();
            }
            else
            {
                BattleMusic.Stop();
                MainMusic.Play();
            }
        }

        void LayoutRoot_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the right-button press as handled stops it from routing further up the
            // element tree.
            e.Handled = true;
        }

        void mainPage_MouseMove(object sender, MouseEventArgs e)
        {
            this.customCursor.setPos(e.GetPosition(this));
        }
    }
}
