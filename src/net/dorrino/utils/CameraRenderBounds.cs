/*
 * Keeps a toggle, colour and line width next to a property that recomputes the attached camera's
 * visible orthographic rectangle on each read.
 */
using UnityEngine;

namespace net.dorrino.utils
{
    [RequireComponent(typeof(Camera))]
    public class CameraRenderBounds : MonoBehaviour
    {
        public bool  Enabled   = true;
        public Color LineColor = Color.cyan;
        public float LineWidth = 1;

        public Bounds Bounds => GetComponent<Camera>().OrthographicBounds();
    }
}
