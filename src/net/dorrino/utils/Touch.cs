using System;
using UnityEngine;

namespace net.dorrino.utils
{
    /// <summary>
    /// Reads mouse button 0 each frame and raises the pointer events with its screen position, y
    /// from the bottom.
    /// </summary>
    public class Touch : MonoBehaviour
    {
        private static Touch _instance;

        public Action<Vector2> HandlePointerDown;
        public Action<Vector2> HandlePointerMove;
        public Action<Vector2> HandlePointerUp;

        /// <summary>
        /// Made on a new GameObject when the scene has none.
        /// </summary>
        public static Touch Get
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<Touch>() ?? new GameObject("Touch").AddComponent<Touch>();
                }

                return _instance;
            }
        }

        private void Update()
        {
            Vector2 position = Input.mousePosition;
            if (Input.GetMouseButtonDown(0))
            {
                HandlePointerDown?.Invoke(position);
            }
            else if (Input.GetMouseButton(0))
            {
                HandlePointerMove?.Invoke(position);
            }

            if (Input.GetMouseButtonUp(0))
            {
                HandlePointerUp?.Invoke(position);
            }
        }
    }
}
