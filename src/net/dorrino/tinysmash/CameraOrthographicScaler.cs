/*
 * Sets an orthographic camera's size from its aspect ratio so that size times aspect stays at
 * ReferenceSize times the reference height-to-width ratio, then clamps the result to
 * MinSize..MaxSize. The size is recomputed on Awake and whenever inspector values change, in edit
 * mode as well.
 */
using UnityEngine;

namespace net.dorrino.tinysmash
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Camera))]
    public class CameraOrthographicScaler : MonoBehaviour
    {
        public float   MinSize             = 8;
        public float   MaxSize             = 12;
        public Vector2 ReferenceResolution = new Vector2(1920, 1080); // HD res in horizontal orientation.
        public float   ReferenceSize       = 10;

        private Camera Cam => GetComponent<Camera>();

        private void Awake()
        {
            Rescale();
        }

        private void OnValidate()
        {
            Rescale();
        }

        private void Rescale()
        {
            var aspectRatio    = ReferenceResolution.y / ReferenceResolution.x;
            // Example with the defaults: a camera aspect of 0.5625 gives 0.5625 / 0.5625 * 10 =
            // 10, while a 16:9 landscape aspect of 1.778 gives about 3.16, which the clamp raises
            // to 8.
            var targetCamSize  = aspectRatio / Cam.aspect * ReferenceSize;
            var finalCamSize   = Mathf.Clamp(targetCamSize, MinSize, MaxSize);
            Cam.orthographicSize = finalCamSize;
        }
    }
}
