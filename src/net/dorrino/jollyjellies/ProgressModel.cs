using System.Collections.Generic;

namespace net.dorrino.jollyjellies
{
    /// <summary>
    /// The best ink left on each won level, saved and read with the player data.
    /// </summary>
    public class ProgressModel
    {
        public static ProgressModel Instance => PlayerService.Get.PlayerData.Progress;

        public List<LevelProgress> LevelData = new List<LevelProgress>();
    }

    public class LevelProgress
    {
        public string Id;
        public float Ink;
    }
}
