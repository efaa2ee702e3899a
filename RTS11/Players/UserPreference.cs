/*
 * Keeps the game's music volume and persists it in isolated storage under one key, then delegates
 * the remaining preferences to the engine's UserPreference class in each method. Apply sets both
 * music players on the main page, so Controller.mainPage must exist.
 */
using System.IO.IsolatedStorage;

namespace RTS11.Players
{
    public static class UserPreference
    {
        const string MUSIC = "musicVolume";

        public static double musicVolume;

        static IsolatedStorageSettings appSettings = IsolatedStorageSettings.ApplicationSettings;

        public static void Apply()
        {
            Controller.mainPage.BattleMusic.Volume = musicVolume;
            Controller.mainPage.MainMusic.Volume = musicVolume;
            IxdaBex.Players.UserPreference.Apply();
        }

        public static void BattleOptionsDefault()
        {
            musicVolume = .5;
            IxdaBex.Players.UserPreference.BattleOptionsDefault();
        }

        //Retrieves the data from IsolatedStorage
        public static void Load()
        {
            // A missing key falls back to 0.5, matching BattleOptionsDefault; the stored object is
            // cast back to double, as Save writes it.
            musicVolume = appSettings.Contains(MUSIC) ? (double)appSettings[MUSIC] : .5;
            IxdaBex.Players.UserPreference.Load();
        }

        //Saves Data to the Isolated Storage
        public static void Save()
        {
            // Each assignment writes the settings file.
            appSettings[MUSIC] = musicVolume;
            IxdaBex.Players.UserPreference.Save();
        }
    }
}
