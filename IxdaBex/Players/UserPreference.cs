/*
 * Holds the player's options in static fields and stores them in isolated-storage application
 * settings, together with the account's sprite settings, story progress and colours. Load reads
 * each key and falls back to the same defaults that BattleOptionsDefault sets. Save writes every
 * key. Apply pushes the HP and MP visibility flags to every sprite of both players and refreshes
 * the command area's hotkeys.
 */
using IxdaBex.Helper;
using IxdaBex.Map;
using System.IO.IsolatedStorage;
using IxdaBex.Mouse;
using IxdaBex.Images;

namespace IxdaBex.Players
{
    public static class UserPreference
    {
        /// <summary>
        /// These strings are the storage keys. Renaming one makes a value saved under the old key
        /// unreadable, so Load falls back to the default.
        /// </summary>
        private const string SOUND = "soundVolume";
        private const string SPEED = "gameSpeed";
        private const string HP = "ShowHp";
        private const string MP = "ShowMp";
        private const string USEQWER = "UseQWER";
        private const string SPRITEMOD = "SpriteMod";
        private const string COLOUR = "Colour";
        private const string AICOLOUR = "AiColour";
        private const string STORY = "Story";

        private static IsolatedStorageSettings appSettings = IsolatedStorageSettings.ApplicationSettings;

        public static double soundVolume;
        /// <summary>
        /// Game speed is clamped to the range 0.5 to 1.5. A stored 3.0 loads as 1.5.
        /// </summary>
        public static MinMaxDouble gameSpeed = new MinMaxDouble(0.5, 1.5);
        public static bool ShowHp;
        public static bool ShowMp;
        public static bool UseQWER;
        
        public static void Apply()
        {
            if (BattleController.playerA != null)
            {
                // Players that are still null are skipped, so Apply can be called outside a
                // battle.
                foreach (var s in BattleController.playerA.allSprites)
                {
                    s.spriteModel.setHpVisibility(ShowHp);
                    s.spriteModel.setMpVisibility(ShowMp);
                }
            }
            if (BattleController.playerB != null)
            {
                foreach (var s in BattleController.playerB.allSprites)
                {
                    s.spriteModel.setHpVisibility(ShowHp);
                    s.spriteModel.setMpVisibility(ShowMp);
                }
            }

            BattleController.dashboard.cmdArea.UpdateHotkey();
        }

        /// <summary>
        /// Resets only these options. It neither saves them nor calls Apply.
        /// </summary>
        public static void BattleOptionsDefault()
        {
            soundVolume = 0.5;

            ShowHp = false;
            ShowMp = false;
            UseQWER = true;

            gameSpeed.value = 1;
        }

        public static void Load()
        {
            // Each stored value is unboxed to the type written by Save. A value of another type
            // throws InvalidCastException.
            soundVolume = appSettings.Contains(SOUND) ? (double)appSettings[SOUND] : 0.5;
            gameSpeed.value = appSettings.Contains(SPEED) ? (double)appSettings[SPEED] : 1;
            ShowHp = appSettings.Contains(HP) ? (bool)appSettings[HP] : false;
            ShowMp = appSettings.Contains(MP) ? (bool)appSettings[MP] : false;
            UseQWER = appSettings.Contains(USEQWER) ? (bool)appSettings[USEQWER] : true;

            // When one of these keys is missing, the current account, story and colour state is
            // left unchanged.
            if (appSettings.Contains(SPRITEMOD))
                Account.Instance.Load((string)appSettings[SPRITEMOD]);

            if (appSettings.Contains(STORY))
                Maps.LoadStory((string)appSettings[STORY]);

            if (appSettings.Contains(COLOUR))
                Account.Instance.colour = (MyColoredImage.SpriteColour)appSettings[COLOUR];

            if (appSettings.Contains(AICOLOUR))
                Account.Instance.AIcolour = (MyColoredImage.SpriteColour)appSettings[AICOLOUR];
        }

        public static void Save()
        {
            // Each assignment writes the settings file.
            appSettings[SOUND] = soundVolume;
            appSettings[SPEED] = gameSpeed.value;
            appSettings[HP] = ShowHp;
            appSettings[MP] = ShowMp;
            appSettings[USEQWER] = UseQWER;
            appSettings[SPRITEMOD] = Account.Instance.Save();
            appSettings[STORY] = Maps.SaveStory();
            appSettings[COLOUR] = Account.Instance.colour;
            appSettings[AICOLOUR] = Account.Instance.AIcolour;
        }
    }
}
