using UnityEngine;

namespace Framework.Service
{
    /// <summary>
    /// Logs app events; no analytics SDK is named.
    /// </summary>
    public class TrackingService
    {
        public static TrackingService Get { get; } = new TrackingService();

        public void TrackAppEvent(string name, object value)
        {
            Debug.Log($"Event {name}: {value}");
        }
    }
}
