using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace net.dorrino.jollyjellies
{
    /// <summary>
    /// Reads the player's data from the data folder on first use, with defaults when there is no
    /// file, and saves it when the application quits.
    /// </summary>
    public class PlayerService
    {
        private static PlayerService _instance;

        private static string FilePath => Path.Combine(PathConstants.DataPath, PathConstants.PlayerDataJson);

        public static PlayerService Get => _instance ?? (_instance = new PlayerService());

        public PlayerData PlayerData { get; }

        private PlayerService()
        {
            PlayerData = File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<PlayerData>(File.ReadAllText(FilePath))
                : new PlayerData();
            Application.quitting += Save;
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(PlayerData));
        }
    }

    public class PlayerData
    {
        public bool SoundActive = true;
        public bool VibrationActive = true;
        public int CurrentLevel;
        public ProgressModel Progress = new ProgressModel();
    }
}
