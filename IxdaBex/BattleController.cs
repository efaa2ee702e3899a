/*
 * Runs a match as one static hub that holds the three players, the shared UI pieces and the game
 * clock. Init stores the UI references first, because newGame, the frame loop and EndGame all read
 * them. newGame builds fresh players, resets the static subsystems and starts two loops: a
 * per-frame loop on gameLoop and an endless BackgroundWorker loop. Both loops scale elapsed time
 * by UserPreference.gameSpeed, skip gaps of 500 ms or more, and keep their own 250 ms "major"
 * countdown. The shared flag gameOn starts and stops both loops: Pause, Resume and EndGame switch
 * it, and the worker spins idle while it is false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using IxdaBex.Commands;
using IxdaBex.DashBoard;
using IxdaBex.Helper;
using IxdaBex.Images;
using IxdaBex.Logic;
using IxdaBex.Map;
using IxdaBex.Models;
using IxdaBex.Mouse;
using IxdaBex.Others;
using IxdaBex.Players;
using IxdaBex.Sprites;
using System.ComponentModel;
using IxdaBex.Sound;
using IxdaBex.Spells;

namespace IxdaBex {
    public static class BattleController {
        public static KeyHandler keyHandler;
        public static CompositionTargetGameLoop gameLoop;
        public static Human playerA;
        public static Ai playerB;
        public static Player Neutral;
        public static double GameTime;
        public static Dashboard dashboard;
        public static CustomCursor ccursor;
        public static MapControl mapControl;
        /// <summary>
        /// Frames counted since the FPS text was last refreshed, and the time accumulated over
        /// those frames.
        /// </summary>
        private static int _fps = 0;
        private static TimeSpan _lastFpsReport = new TimeSpan(0);
        public static string stringFps = String.Empty;
        public static Maps map = Maps.missions[0];
        public static Random rnd = new Random();
        public static double buildTimeMod = 2;

        /// <summary>
        /// ToArray gives callers a new array, so later changes to a player's allSprites list do not
        /// affect what they iterate.
        /// </summary>
        public static IEnumerable<MySprite> getAllSprites() {
            return playerA.allSprites.Concat(playerB.allSprites).Concat(Neutral.allSprites).ToArray();
        }
        /// <summary>
        /// Player sprites are all included, but only the neutral Gold resources are, so neutral
        /// wood and any other neutral sprites are left out.
        /// </summary>
        public static IEnumerable<MySprite> getAllSpritesMinusWood() {
            return playerA.allSprites.Concat(playerB.allSprites).Concat(
                Neutral.getSpriteByResource(Sprites.Resource.ResourceType.Gold)).ToArray();
        }

        public static void Init(FrameworkElement Parent, MapControl mapControl, Dashboard dashboard, CustomCursor ccursor) {
            BattleController.mapControl = mapControl;
            BattleController.dashboard = dashboard;
            BattleController.ccursor = ccursor;

            keyHandler = new KeyHandler(Parent);
        }

        /// <summary>
        /// Players are numbered 1, 2 and 9. Each ReInit clears static state left from a previous
        /// match. newGame neither sets gameOn nor calls gameLoop.Start; Resume does both.
        /// </summary>
        public static void newGame() {
            playerA = new Human(1);
            playerB = new Ai(2);
            Neutral = new Player(9);

            IProjectile.ReInit();
            FogSprite.ReInit();
            AoE.ReInit();
            SelectLogic.ReInit();
            SpriteTile.ReInit();
            MyStoryboard.ReInit();
            OpacityAnimation.ReInit();
            ImageModel.ReInit();

            // The loop and the worker are created only on the first call. Later matches reuse
            // them, so their handlers are never subscribed twice.
            if (gameLoop == null) {
                gameLoop = new CompositionTargetGameLoop();
                gameLoop.Update += gameLoop_Update;
            }
            if (bw1 == null) {
                bw1 = new BackgroundWorker();
                bw1.DoWork += asyncUpdate;
                bw1.RunWorkerCompleted += bw1_RunWorkerCompleted;
                bw1.RunWorkerAsync();
            }


            dashboard.ReInit();
            dashboard.cmdArea.Hide();

            if (startHandler != null) {
                startHandler();
            }
        }

        static BackgroundWorker bw1 = null;

        /// <summary>
        /// asyncUpdate never returns normally, so this handler runs only when its loop threw. In
        /// that case the worker is started again.
        /// </summary>
        static void bw1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            if (e.Error != null) {
                
                bw1.RunWorkerAsync();
            }
        }
        public delegate void BoolHandler(bool isTrue);
        public delegate void VoidHandler();
        public static event VoidHandler restartHandler;
        public static event VoidHandler pauseHandler;
        public static event VoidHandler updateHandler;
        public static event VoidHandler startHandler;
        public static event BoolHandler resultHandler;

        public static void Restart() {
            EndGame();
            if (restartHandler != null) {
                restartHandler();
            }
        }
        /// <summary>
        /// Clearing gameOn also idles the background worker, not only the frame loop.
        /// </summary>
        public static void Pause() {
            gameOn = false;
            gameLoop.Stop();
            if (pauseHandler != null) {
                pauseHandler();
            }
        }
        public static void Resume() {
            gameOn = true;
            gameLoop.Start();
        }

        public static void Result(bool isVictory) {
            EndGame();
            if (resultHandler != null) {
                resultHandler(isVictory);
            }
        }

        /// <summary>
        /// The minimap sprite layer is cleared and the cursor reset so nothing from the ended match
        /// stays on screen. GC.Collect forces a collection of the discarded match objects.
        /// </summary>
        private static void EndGame() {
            GameTime = 0;
            gameOn = false;
            gameLoop.Stop();

            dashboard.minimap.spriteArea.Children.Clear();
            ccursor.DefaultMouse();
            ccursor.storyboard.Stop(ccursor);

            GC.Collect();
        }

        /// <summary>
        /// Minimum number of milliseconds between two iterations of the background loop.
        /// </summary>
        private const int BWSLEEP = 5;

        static void gameLoop_Update(object sender, TimeSpan elapsed) {
            // Frames are counted over each second of real time for the page's FPS text.
            _fps++;
            _lastFpsReport += elapsed;
            if (_lastFpsReport.TotalSeconds >= 1) {
                stringFps = _fps + " FPS";
                _fps = 0;
                _lastFpsReport = TimeSpan.Zero;
            }
            // ms is public and static so that per-frame updates such as BattleMessage read this
            // frame's scaled delta. For example, a 16 ms frame at gameSpeed 1.5 becomes 24 ms.
            ms = elapsed.TotalMilliseconds;
            // A frame of more than 500 ms, such as one after a stall, is dropped whole so game
            // time does not jump.
            if (ms > 500) {
                return;
            }
            ms *= UserPreference.gameSpeed;
                
            #region Major update
            MajorUpdateTime -= ms;
            if (MajorUpdateTime < 0) {
                // Adding 250 instead of resetting keeps the average period at 250 game ms. For
                // example, -10 becomes 240.
                MajorUpdateTime += 250;
                mapControl.UpdateFogOfWar();
            }
            #endregion

            #region Better way to call keyboard
            // Each handled key press is cleared right away so the same press is not acted on again
            // in the next frame.
            if (keyHandler.IsKeyPressed(Key.Tab)) {
                keyHandler.ClearKeyPresses(Key.Tab);
                SelectLogic.NextMainSprite();
                ITargetCmd.Cancel();
            }
            if (keyHandler.IsKeyPressed(Key.Add)) {
                keyHandler.ClearKeyPresses(Key.Add);
                UserPreference.gameSpeed.value += 0.25;
            } else if (keyHandler.IsKeyPressed(Key.Subtract)) {
                keyHandler.ClearKeyPresses(Key.Subtract);
                UserPreference.gameSpeed.value -= 0.25;
            }
            if (keyHandler.IsKeyPressed(Key.Escape)) {
                keyHandler.ClearKeyPresses(Key.Escape);
                ITargetCmd.Cancel();
            }
            #endregion

            #region Hotkey Manager
            dashboard.cmdArea.CheckForHotkeys();
            SelectLogic.CheckControlGroup();
            #endregion

            #region Full Ui
            MyStoryboard.FullUIUpdate();
            #endregion

            // GameTime counts scaled game milliseconds and is reset to 0 in EndGame.
            GameTime += ms;

            #region Update handler
            if (updateHandler != null) {
                updateHandler();
            }
            #endregion

            SoundEffectPlayer.Update();
            ccursor.Update();
            mapControl.Update();
            dashboard.minimap.Update();

            playerA.VictoryUpdate();
            playerB.VictoryUpdate();

            foreach (MySprite sprite in playerA.allSprites) {
                sprite.spriteModel.Update();
            }
            foreach (MySprite sprite in playerB.allSprites) {
                sprite.spriteModel.Update();
            }
            foreach (MySprite sprite in Neutral.allSprites) {
                sprite.spriteModel.Update();
            }

            dashboard.Update();
            BattleMessage.Update();
            OpacityAnimation.FullUpdate();
            ImageModel.FullUpdate();

            playerA.Update();
            playerB.Update();
            Neutral.Update();
            FogSprite.FullUpdate();
        }

        /// <summary>
        /// Time of the last background iteration; asyncUpdate measures its own delta from it.
        /// </summary>
        static DateTime async_dt = DateTime.Now;
        public static double ms;
        public static double async_ms;
        public static double MajorUpdateTime = 0;
        /// <summary>
        /// The worker's own countdown, kept apart from MajorUpdateTime on the frame side.
        /// isMajorUpdate_async is true only during the iteration in which that countdown wrapped.
        /// </summary>
        public static double MajorUpdateTime_async = 0;
        public static bool isMajorUpdate_async;
        public static bool gameOn = false;

        static void asyncUpdate(object sender, DoWorkEventArgs e) {
            while (true) {
                #region Sleep
                double delta_ms;

                delta_ms = DateTime.Now.Subtract(async_dt).TotalMilliseconds;
                // Sleeps for the rest of the BWSLEEP interval and measures again until at least 5
                // ms have passed. For example, 2 ms elapsed gives a 3 ms sleep.
                while (delta_ms < BWSLEEP) {
                    System.Threading.Thread.Sleep((int)(BWSLEEP - delta_ms));   //in milliseconds
                    delta_ms = DateTime.Now.Subtract(async_dt).TotalMilliseconds;
                }
                async_ms = delta_ms;
                // The timestamp moves on even while paused, so the first iteration after Resume
                // measures about 5 ms and not the whole pause.
                async_dt = DateTime.Now;
                if(!gameOn) {
                    continue;
                }
                #endregion
                if (async_ms >= 500) {
                    continue;
                }
                //Adjust to game Speed;
                async_ms *= UserPreference.gameSpeed;
                MajorUpdateTime_async -= async_ms;
                // The flag is cleared on every iteration so it never stays set past the one that
                // wrapped.
                isMajorUpdate_async = false;
                if (MajorUpdateTime_async < 0) {
                    MajorUpdateTime_async += 250;
                    isMajorUpdate_async = true;
                }
                MyStoryboard.FullUpdate();
                OpacityAnimation.FullAsyncUpdate();

                playerA.AsyncUpdate();
                playerB.AsyncUpdate();
                Neutral.AsyncUpdate();

                IProjectile.FullUpdate();
                FogSprite.FullAsyncUpdate();
                AoE.FullUpdate();
            }
        }
    }
}
