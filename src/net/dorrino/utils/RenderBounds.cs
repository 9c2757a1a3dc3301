using System.Linq;
using UnityEngine;

namespace net.dorrino.utils
{
    public class RenderBounds : MonoBehaviour
    {
        /// <summary>
        /// The union of the renderers' bounds on this object and its children; a point at the
        /// position when there are none.
        /// </summary>
        public Bounds Bounds
        {
            get
            {
                var renderers = GetComponentsInChildren<Renderer>();
                if (renderers.Length == 0)
                {
                    return new Bounds(transform.position, Vector3.zero);
                }

                var bounds = renderers[0].bounds;
                foreach (var renderer in renderers.Skip(1))
                {
                    bounds.Encapsulate(renderer.bounds);
                }

                return bounds;
            }
        }
    }
}
