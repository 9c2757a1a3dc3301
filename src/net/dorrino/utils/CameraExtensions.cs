/*
 * Builds world-space rectangles from an orthographic camera: its visible area, and three taller or
 * shorter boxes that keep that width, take their height from a fixed width-to-height ratio and
 * share the visible area's bottom edge. AspectScale compares the visible height with the 0.5625
 * box.
 */
using UnityEngine;

namespace net.dorrino.utils
{
    public static class CameraExtensions
    {
        public static Bounds OrthographicBounds(this Camera camera)
        {
            var screenAspect = camera.aspect;
            // orthographicSize is half the visible height, so it is doubled; depth is a fixed 500.
            var cameraHeight = camera.orthographicSize * 2;
            var bounds = new Bounds(
                camera.transform.position,
                new Vector3(cameraHeight* screenAspect, cameraHeight, 500));
            
            return bounds;
        }

        public static Bounds WideBounds(this Camera camera)
        {
            var bounds    = camera.OrthographicBounds();
            // Example: width 16 gives height 21.33 at ratio 0.75.
            var newHeight = (bounds.size.x / 0.75f);
            var oldHeight = camera.OrthographicBounds().size.y;
            // Moving the centre by half the height difference keeps the bottom edge at the visible
            // area's bottom, up or down.
            var moveDelta = new Vector3(0, -oldHeight / 2 + newHeight / 2);
            var newBounds = new Bounds(camera.transform.position + moveDelta,
                new Vector3(bounds.size.x, newHeight, 500));
            return newBounds;
        }

        public static Bounds TallBounds(this Camera camera)
        {
            var bounds    = camera.OrthographicBounds();
            // Same layout as WideBounds, with ratio 0.4618.
            var newHeight = (bounds.size.x / 0.4618f);
            var oldHeight = camera.OrthographicBounds().size.y;
            var moveDelta = new Vector3(0, -oldHeight / 2 + newHeight / 2);
            var newBounds = new Bounds(camera.transform.position + moveDelta,
                new Vector3(bounds.size.x, newHeight, 500));
            return newBounds;
        }

        public static Bounds ReferenceBounds(this Camera camera)
        {
            var bounds    = camera.OrthographicBounds();
            // Same layout, with ratio 0.5625.
            var newHeight = (bounds.size.x / 0.5625f);
            var oldHeight = camera.OrthographicBounds().size.y;
            var moveDelta = new Vector3(0, -oldHeight / 2 + newHeight / 2);
            var newBounds = new Bounds(camera.transform.position + moveDelta,
                new Vector3(bounds.size.x, newHeight, 500));
            return newBounds;
        }
        
        public static float AspectScale(this Camera camera)
        {
            var bounds = camera.OrthographicBounds();
            var sizeY  = bounds.size.y;
            var refSy  = camera.ReferenceBounds().size.y;
            // Since both boxes share a width, f works out to 0.5625 / aspect. Aspects above 0.5625
            // give 1; aspect 0.5 gives 0.5 / 0.5625 ≈ 0.889.
            var f      = sizeY / refSy;
            if (f < 1) return 1;
            return refSy / sizeY;
        }
    }
}
