/*
 * Keeps the last ten log messages and shows them one per line in its label. Awake subscribes to
 * Unity's log event; each message is queued, the oldest is dropped once there are more than ten,
 * and the label text is rebuilt.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace net.dorrino.utils
{
    /// <summary>
    /// Shows the last few log lines.
    /// </summary>
    public class DebugDisplay : MonoBehaviour
    {
        private const int MaxLines = 10;

        private static DebugDisplay _instance;

        public TextMeshProUGUI Label;

        private readonly Queue<string> _lines = new Queue<string>();

        /// <summary>
        /// The scene's one, found also while it is inactive.
        /// </summary>
        public static DebugDisplay Get
        {
            get
            {
                if (_instance == null)
                {
                    // Passing true includes inactive objects; the result is cached, and Unity's ==
                    // null makes a destroyed instance be looked up again.
                    _instance = FindObjectOfType<DebugDisplay>(true);
                }

                return _instance;
            }
        }

        private void Awake()
        {
            Application.logMessageReceived += AddLine;
        }

        private void AddLine(string condition, string stackTrace, LogType type)
        {
            _lines.Enqueue(condition);
            // Example: the eleventh message makes eleven entries, so the oldest is dropped and ten
            // remain.
            if (_lines.Count > MaxLines)
            {
                _lines.Dequeue();
            }

            Label.SetText(string.Join("\n", _lines));
        }
    }
}
