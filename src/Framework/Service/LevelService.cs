using System.Collections.Generic;

namespace Framework.Service
{
    /// <summary>
    /// The levels in play order.
    /// </summary>
    public class LevelService
    {
        public static LevelService Get { get; } = new LevelService();

        public List<string> All { get; } = new LevelConfig().Set1.Levels;
    }
}
