/*
 * Registers sound effects and plays them on request. Each Add method gives the next sequential id,
 * which is also the index of the sound's URI in soundEffects. The yes and select lists hold the
 * ids picked at random for acknowledgement and selection sounds. Yes and Select play only for
 * playerA's sprites and at most once per second each. Play queues an id only for a point inside
 * the visible window and outside fog. Update turns the queued ids into MediaElements that remove
 * themselves when they end. Both Play and Update lock listSound.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using IxdaBex.Images;
using IxdaBex.Sprites;
using IxdaBex.Players;
using IxdaBex.Helper;
using IxdaBex.Logic;

namespace IxdaBex.Sound
{
    public class SoundEffectPlayer
    {
        /// <summary>
        /// Starting at -1 makes the first registered sound id 0, which matches its index in
        /// soundEffects.
        /// </summary>
        private static int currentId = -1;
        private static List<Uri> soundEffects = new List<Uri>();
        private static List<int> yes = new List<int>();
        private static List<int> select = new List<int>();

        /// <summary>
        /// -1 means no sound is assigned. Play ignores it, so a field left at -1 simply plays
        /// nothing.
        /// </summary>
        public static int constructing = -1;
        public static int casting = -1;
        public static int workerSound = -1;
        public static int readyToServe = -1;
        public static int bldComplete = -1;

        public static int AddSound(Uri uri)
        {
            currentId++;
            soundEffects.Add(uri);
            return currentId;
        }
        
        public static void AddYes(Uri uri)
        {
            currentId++;
            soundEffects.Add(uri);
            yes.Add(currentId);
        }

        public static void AddSelect(Uri uri)
        {
            currentId++;
            soundEffects.Add(uri);
            select.Add(currentId);
        }

        private static TimeSpan wait = new TimeSpan(0, 0, 1);
        /// <summary>
        /// Set one interval in the past so the first Yes call is not held back.
        /// </summary>
        private static DateTime lastYes = DateTime.Now.Subtract(wait);
        public static void Yes(MySprite sprite)
        {
            if (sprite == null || sprite.player != BattleController.playerA)
            {
                return;
            }

            // Plays only for a sprite that is still selected. If yes is empty, rnd.Next(0, 0)
            // returns 0 and indexing the list throws.
            if (DateTime.Now.Subtract(lastYes) > wait && sprite.selected)
            {
                Play(yes[BattleController.rnd.Next(0, yes.Count)], sprite.Position);
                lastYes = DateTime.Now;
            }
        }

        private static DateTime lastSelect = DateTime.Now.Subtract(wait);
        public static void Select(MySprite sprite)
        {
            if (sprite == null || sprite.player != BattleController.playerA)
            {
                return;
            }

            if (DateTime.Now.Subtract(lastSelect) > wait)
            {
                // The timestamp moves even when nothing plays, such as for a finished building, so
                // that call still blocks others for a second.
                lastSelect = DateTime.Now;

                if (sprite.spriteType == MySprite.SpriteType.Unit)
                {
                    Play(select[BattleController.rnd.Next(0, select.Count)], sprite.Position);
                }
                else if (((Building)sprite).isConstructing())
                {
                    Play(constructing, sprite.Position);
                }
            }
        }

        private static List<int> listSound = new List<int>();
        public static void Play(int soundEffect, Point p)
        {
            if (soundEffect == -1)
            {
                return;
            }

            // The window is 750 by 400, with its origin at the negated map offsets. For example,
            // mapX.value = -1000 accepts x strictly between 1000 and 1750.
            if (p.X < -BattleController.mapControl.mapX.value + 750
                && p.X > -BattleController.mapControl.mapX.value
                && p.Y < -BattleController.mapControl.mapY.value + 400
                && p.Y > -BattleController.mapControl.mapY.value
                && CollisionLogic.IsNotUnderFog(p))
            {
                lock (listSound)
                {
                    listSound.Add(soundEffect);
                }
            }
        }

        public static Panel SoundContainer;
        public static void Update()
        {
            lock (listSound)
            {
                foreach (int soundId in listSound)
                {
                    // A WPF MediaElement only obeys Play() when LoadedBehavior is Manual. Volume
                    // is read from the preferences each time a sound starts.
                    MediaElement media = new MediaElement() { LoadedBehavior = MediaState.Manual };
                    media.Source = soundEffects[soundId];
                    media.Volume = UserPreference.soundVolume;
                    media.MediaEnded += new RoutedEventHandler(media_MediaEnded);
                    // SoundContainer must be set before Update is called; media_MediaEnded takes
                    // the element back out when it finishes.
                    SoundContainer.Children.Add(media);
                    media.Play();
                }
                listSound.Clear();
            }
        }

        private static void media_MediaEnded(object sender, RoutedEventArgs e)
        {
            SoundContainer.Children.Remove((MediaElement)sender);
        }
    }
}
