/*
 * Each LateUpdate compares the shape's render bounds with the main camera's CameraRenderBounds. On
 * the first miss it fires BecameInvisibleAction once with the shape's position and stops checking.
 */
using System;
using UnityEngine;
using net.dorrino.tinysmash;
using net.dorrino.utils;

[RequireComponent(typeof(RenderBounds))]
public class ShapeVisibility : MonoBehaviour {
    public RenderBounds RenderBounds => GetComponent<RenderBounds>();

    public Action<Vector2> BecameInvisibleAction;

    private Camera _cam;
    /// <summary>
    /// Starts true and is never set back to true here, so the event fires at most once.
    /// </summary>
    private bool _isVisible = true;

    private void Awake() {
        _cam = Camera.main;
    }

    private void LateUpdate() {
        if (!_isVisible)
            return;

        bool visible = _cam.GetComponent<CameraRenderBounds>().Bounds.Intersects(RenderBounds.Bounds);

        if (!visible) {
            _isVisible = false;
            if (BecameInvisibleAction != null) {
                BecameInvisibleAction(gameObject.transform.position);
            }
        }
    }
}
