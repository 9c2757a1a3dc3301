/*
 * Controls one level's outcome. Awake attaches a PhysicObjectObserver and hooks each observed
 * shape's collision, merge and visibility events to sound, vibration and loss handling. It also
 * freezes shapes and blockers until UnfreezePhysicObjects, and pushes InkPerPoint into the scene's
 * DrawController. FixedUpdate polls the child LevelObjectives and fires CompleteAction once all
 * are complete; a shape leaving view unmerged fires LoseAction instead. The _allCompleted and
 * _levelLost flags make whichever of win or loss comes first final.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using MoreMountains.NiceVibrations;
using Extensions;

public class LevelConfigurator : MonoBehaviour
{
    public float InkPerPoint = 0.2f;

    public Action CompleteAction;
    public Action LoseAction;

    private bool _allCompleted;
    private bool _levelLost;
    private bool _frozen;

    private PhysicObjectObserver _physicObjectObserver;
    private SoundController _soundController;
    private ParticleController _particleController;

    /// <summary>
    /// Queried from the children on every access, so FixedUpdate sees objectives added or removed
    /// at runtime.
    /// </summary>
    private IEnumerable<LevelObjective> LevelObjectives => GetComponentsInChildren<LevelObjective>();

    private void Awake() {
        _soundController = FindObjectOfType<SoundController>();
        _particleController = FindObjectOfType<ParticleController>();

        InitializeShapes();
        FreezePhysicObjects();
        
        SetInkPerPoint();
    }

    private void Start() {
        if (_soundController != null) {
            _soundController.PlayLevelStart();
        }
    }

    private void InitializeShapes() {
        // gather shapes needed in the level for the color objectives
        _physicObjectObserver = gameObject.AddComponent<PhysicObjectObserver>();
        if (!LevelObjectives.Any()) {
            Debug.LogError("No Level Objectives defined!");
        }

        // Required colors keep duplicates, and each matching shape removes one occurrence. For
        // example, objectives Red, Red, Blue with shapes Red and Blue leave one Red, so the error
        // is logged, but setup still continues.
        var missingColors = LevelObjectives.OfType<ColorLevelObjective>().Select(co => co.ColorType).ToList();
        
        // add eventhandler and visibility controller
        foreach (var shape in _physicObjectObserver.Shapes) {
            if (missingColors.Contains(shape.ShapeColor)) {
                missingColors.Remove(shape.ShapeColor);
            }
            shape.CollisionAction += PlayCollisionFx;
            shape.MergeAction += PlayPopFx;

            var visibilityController = shape.GetOrCreateComponent<ShapeVisibility>();
            // The lambda captures this shape, so the handler removes and checks the right one.
            visibilityController.BecameInvisibleAction += position => HandleShapeInvisible(shape);
        }

        if (missingColors.Count > 0) {
            Debug.LogError("Color objective conditions not met!");
        }
    }
    
    public void UnfreezePhysicObjects() {
        if (!_frozen) return;
        _frozen = false;
        foreach (var shape in _physicObjectObserver.Shapes) {
            shape.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        }
        
        foreach (var blocker in _physicObjectObserver.Blockers) {
            blocker.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        }
    }

    private async void FreezePhysicObjects() {
        if (_frozen) return;
        // The flag is set before the wait, so a repeat call returns at once; constraints are
        // applied only after the current frame ends.
        _frozen = true;
        
        await new WaitForEndOfFrame();
        
        foreach (var shape in _physicObjectObserver.Shapes) {
            shape.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        }
        
        foreach (var blocker in _physicObjectObserver.Blockers) {
            blocker.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        }
    }

    private void PlayPopFx(MergableShape shape, Vector2 pos, ShapeColorType color) {
        GameSceneView.Vibrate();
        // Merged shapes leave the tracked list, so later loops such as the heart effect skip them.
        _physicObjectObserver.Shapes.Remove(shape);
        if (_soundController != null) {
            _soundController.PlayRandomPop();
        }
    }

    private void PlayCollisionFx() {
        if (_soundController != null) {
            _soundController.PlayRandomSqueek();
        }
    }

    private void HandleShapeInvisible(MergableShape shape) {
        _physicObjectObserver.Shapes.Remove(shape);
        // A merged shape leaving view is not a loss, and once the level is won or lost nothing
        // changes.
        if (shape.Merged) return;
        
        if (_allCompleted || _levelLost) return;
        
        
        _levelLost = true;
        // Invoked without a null check, so LoseAction must be assigned before any unmerged shape
        // leaves view.
        LoseAction.Invoke();
        GameSceneView.Vibrate();
        
        if (_soundController != null) {
            _soundController.PlayLevelLost();
        }
    }

    private void OnValidate() {
        // Keeps DrawController's InkPerPoint in step when the value is edited in the Inspector.
        SetInkPerPoint();
    }

    private void SetInkPerPoint() {
        var drawController = FindObjectOfType<DrawController>();
        if (drawController != null) {
            drawController.InkPerPoint = InkPerPoint;
        }
    }

    private void FixedUpdate() {
        if (_allCompleted || _levelLost) return;
        
        var allCompleted = true;
        foreach (var levelObjective in LevelObjectives) {
            allCompleted &= levelObjective.Completed();
        }
        
        // Any() guards the empty case: with no objectives the loop leaves allCompleted true, but
        // the level is never won.
        _allCompleted = LevelObjectives.Any() && allCompleted;
        if (_allCompleted) {
            if (_soundController != null) {
                _soundController.PlayLevelWon();
            }
            CompleteAction?.Invoke();
            PlayHeartFx();
        }
    }

    /// <summary>
    /// Hearts and happy faces go out one shape per frame, and faces appear only on shapes with a
    /// WobblyAddon.
    /// </summary>
    private async void PlayHeartFx() {
        for (var i = 0; i < _physicObjectObserver.Shapes.Count; i++) {
            await new WaitForEndOfFrame();
            var shape = _physicObjectObserver.Shapes[i];
            if (shape.gameObject.HasComponent<WobblyAddon>()) {
                shape.GetComponent<WobblyAddon>().MakeFace(FaceState.Happy);
            }
            if (_particleController != null) {
                _particleController.PlayHeartsAt(shape.transform.position);
            }
        }
    }
}
