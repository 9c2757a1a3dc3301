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
                var bounds = new Bounds(transform.position, Vector3.zero);
                var renderers = GetComponentsInChildren<Renderer>();
                for (var i = 0; i < renderers.Length; i++)
                {
                    if (i == 0)
                    {
                        bounds = renderers[i].bounds;
                    }
                    else
                    {
                        bounds.Encapsulate(renderers[i].bounds);
                    }
                }

                return bounds;
            }
        }
    }
}
