using TMPro;
using UnityEngine;

namespace net.dorrino.utils
{
    /// <summary>
    /// Shows the frames per second of the last frame.
    /// </summary>
    public class FpsDisplay : MonoBehaviour
    {
        public TextMeshProUGUI Label;

        private void Update()
        {
            Label.SetText($"{1f / Time.unscaledDeltaTime:0} FPS");
        }
    }
}
