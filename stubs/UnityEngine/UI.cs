// Stand-in for Unity's UI: UnityEvent, Button, Image, EventSystem and TextMeshPro's
// TextMeshProUGUI. Nothing is drawn; the host presses buttons and reads labels.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// This UnityEvent can only add and invoke listeners, unlike Unity's, which can also remove
    /// them; the rest are plain fields.
    /// </summary>
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => _listeners.Add(call);

        public void Invoke()
        {
            foreach (var listener in _listeners.ToArray()) listener();
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
        public float fillAmount = 1;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TextMeshProUGUI : Behaviour
    {
        public string text;

        public void SetText(string value) => text = value;
    }
}
