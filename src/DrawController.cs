using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Touch = net.dorrino.utils.Touch;

/// <summary>
/// Turns pointer strokes into lines with edge colliders. Ink is a percentage, 100 at level start,
/// and each point after a stroke's first costs InkPerPoint. Does nothing while inactive.
/// </summary>
public class DrawController : MonoBehaviour {
    public float InkPerPoint = 0.2f;
    public float Ink = 100f;
    public bool TouchedOnce;
    public Action DrawStartAction;
    public Action DrawEndAction;
    public Action<float> InkUpdateAction;

    private readonly List<GameObject> _strokes = new List<GameObject>();
    private readonly List<Vector2> _points = new List<Vector2>();
    private LineRenderer _line;
    private EdgeCollider2D _edge;

    private void Awake() {
        Touch.Get.HandlePointerDown += StartStroke;
        Touch.Get.HandlePointerMove += ContinueStroke;
        Touch.Get.HandlePointerUp += EndStroke;
    }

    private void StartStroke(Vector2 screenPoint) {
        if (!gameObject.activeInHierarchy || Ink < InkPerPoint) return;

        var stroke = new GameObject("Stroke");
        _strokes.Add(stroke);
        _line = stroke.AddComponent<LineRenderer>();
        _edge = stroke.AddComponent<EdgeCollider2D>();
        _points.Clear();
        AddPoint(Camera.main.ScreenToWorldPoint(screenPoint));
        DrawStartAction?.Invoke();
    }

    /// <summary>
    /// A point is added only 0.1 world units or more away from the last one, and while the ink
    /// pays for it.
    /// </summary>
    private void ContinueStroke(Vector2 screenPoint) {
        if (!gameObject.activeInHierarchy || _line == null) return;

        Vector2 point = Camera.main.ScreenToWorldPoint(screenPoint);
        if ((point - _points.Last()).magnitude < 0.1f || Ink < InkPerPoint) return;

        AddPoint(point);
        Ink -= InkPerPoint;
        InkUpdateAction?.Invoke(Ink);
    }

    private void EndStroke(Vector2 screenPoint) {
        if (!gameObject.activeInHierarchy || _line == null) return;

        _line = null;
        TouchedOnce = true;
        DrawEndAction?.Invoke();
    }

    private void AddPoint(Vector2 point) {
        _points.Add(point);
        _line.positionCount = _points.Count;
        _line.SetPosition(_points.Count - 1, point);
        _edge.points = _points.ToArray();
    }

    public void ResetAndClear() {
        foreach (var stroke in _strokes) {
            Destroy(stroke);
        }
        _strokes.Clear();
        _line = null;
    }
}
