// Stand-in for Unity's platform services: Input and Screen (set by the host), Application, Debug
// (to the console), Resources (text files in the output folder), WWW (local files) and LayerMask.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Input
    {
        private static bool _held, _wasHeld;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button) => button == 0 && _held && !_wasHeld;
        public static bool GetMouseButton(int button) => button == 0 && _held;
        public static bool GetMouseButtonUp(int button) => button == 0 && !_held && _wasHeld;

        /// <summary>
        /// Stand-in call: the host sets mouse button 0 and its screen position for the next frame.
        /// </summary>
        public static void SetMouse(Vector2 position, bool held)
        {
            mousePosition = position;
            _held = held;
        }

        internal static void EndFrame() => _wasHeld = _held;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public enum LogType
    {
        Error,
        Warning,
        Log
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event Action quitting;
        public static event LogCallback logMessageReceived;

        public static string persistentDataPath => Path.Combine(AppContext.BaseDirectory, "persistent");
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static void Quit() => quitting?.Invoke();

        internal static void Log(object message, LogType type)
        {
            var text = $"{message}";
            Console.WriteLine(type == LogType.Log ? text : $"{type}: {text}");
            logMessageReceived?.Invoke(text, "", type);
        }

        internal static void Reset()
        {
            quitting = null;
            logMessageReceived = null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Application.Log(message, LogType.Log);
        public static void LogWarning(object message) => Application.Log(message, LogType.Warning);
        public static void LogError(object message) => Application.Log(message, LogType.Error);
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;

        public string text { get; }
    }

    public static class Resources
    {
        /// <summary>
        /// Loads a TextAsset from Resources/&lt;path&gt;.txt in the output folder; null when missing.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) as T : null;
        }
    }

    public static class LayerMask
    {
        public static int NameToLayer(string layerName) =>
            layerName == "Default" ? 0 : layerName == "CollidingObjects" ? 8 : -1;
    }

    /// <summary>
    /// Reads a local file at once; a missing one sets error.
    /// </summary>
    public class WWW : YieldInstruction, IDisposable
    {
        private readonly string _url;

        public WWW(string url)
        {
            _url = url;
            if (File.Exists(url)) bytes = File.ReadAllBytes(url);
            else error = $"Couldn't open file {url}";
        }

        public byte[] bytes { get; }
        public string error { get; }
        public Texture2D texture => new Texture2D(bytes) { name = Path.GetFileName(_url) };
        internal override bool Ready => true;

        // The file is read whole at once, so nothing stays open to release.
        public void Dispose() { }
    }
}
