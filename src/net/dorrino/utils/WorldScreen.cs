using UnityEngine;

namespace net.dorrino.utils
{
    /// <summary>
    /// The screen in world units, as the main camera sees it.
    /// </summary>
    public static class WorldScreen
    {
        public static float Height => Camera.main.orthographicSize * 2;

        public static float Width => Height * Camera.main.aspect;
    }
}
