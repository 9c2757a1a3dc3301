/*
 * Same-coloured shapes merge when they touch. The heavier shape absorbs the lighter one, grows by
 * a share of the mass ratio, raises MergeAction with the absorbed shape and the midpoint, and
 * destroys the smaller shape after the frame ends. A different colour, an equal mass or a
 * non-shape object counts only as a bump, and only when the relative speed is above 1.2. A bump
 * shows a bump face, runs CollisionAction and starts a one-second sound cooldown that both shapes
 * share. The Merged flag stops a shape from being absorbed twice when both sides' collision
 * callbacks run.
 */
using System;
using Extensions;
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D), typeof(SoftSprite), typeof(SoftObject), typeof(ShapeVisibility))]
public class MergableShape : MonoBehaviour {
    public ShapeColorType ShapeColor;
    [Range(-1, 20)]
    public int MassOverride = -1;
    public bool CanGrow = true;
    public Action CollisionAction;
    public Action<MergableShape, Vector2, ShapeColorType> MergeAction;
    [HideInInspector]
    public bool Merged;
    [HideInInspector]
    public bool HasSoundCooldown;

    /// <summary>
    /// Turns on auto mass, rounds the rigidbody mass to two decimals and returns the larger of that
    /// and MassOverride, so the default -1 lets the physics mass win. Because of the rounding,
    /// masses that differ only past two decimals compare equal.
    /// </summary>
    private decimal Mass {
        get {
            Rigidbody.useAutoMass = true;
            decimal mass = decimal.Round(Convert.ToDecimal(Rigidbody.mass), 2);
            return mass > MassOverride ? mass : MassOverride;
        }
    }

    private SoftSprite Sprite => GetComponent<SoftSprite>();
    private Rigidbody2D Rigidbody => GetComponent<Rigidbody2D>();
    private WobblyAddon WobblyAddon => GetComponent<WobblyAddon>();
    private bool _isFalling;
    

    private void Awake() {
        InitComponents();
    }

    private void InitComponents() {
        name = ToString();
        Sprite.Color = ColorHelper.ColorForType(ShapeColor);

        if (!gameObject.HasComponent<Collider2D>()) {
            gameObject.AddComponent<PolygonCollider2D>();
        }
    }

    public override string ToString() {
        return name;
    }

    private async void OnCollisionEnter2D(Collision2D other) {
        // A relative speed above 1.2 counts as an impact; slower contacts trigger no bump
        // response.
        bool isFalling = other.relativeVelocity.magnitude > 1.2f;
        MergableShape otherShape = other.gameObject.GetComponentInParent<MergableShape>();

        if (otherShape == null) {
            otherShape = other.gameObject.GetComponent<MergableShape>();

            // Objects without a MergableShape can only cause the bump response.
            if (otherShape == null) {
                if (isFalling) {
                    OnNotMergable();
                }

                return;
            }
        }

        if (otherShape.ShapeColor != ShapeColor) {
            if (isFalling) {
                OnNotMergable(otherShape);
            }

            return;
        }

        // Equal masses never merge, so two identical shapes only bump.
        if (otherShape.Mass == Mass) {
            if (isFalling) {
                OnNotMergable(otherShape);
            }

            return;
        }

        if (Mass > otherShape.Mass) {
            // distinguish smaller objects and merge them into bigger ones

            if (otherShape.Merged) return;
            // The smaller shape is flagged before the await, so its own callback or another
            // contact cannot merge it a second time.
            otherShape.Merged = true;

            if (CanGrow) {
                // Growth example: a mass of 2 absorbing a mass of 1 gives s = 1 + 1/2/2 = 1.25, a
                // 25% larger scale.
                float s = (float)(1 + otherShape.Mass / 2 / Mass);
                transform.localScale *= s;
            }

            Vector2 center = Vector2.Lerp(transform.position, other.transform.position, 0.5f);

            if (MergeAction != null)
                MergeAction(otherShape, center, ShapeColor);

            // MergeAction has already run with the absorbed shape; its object is destroyed only
            // after the current frame ends.
            await new WaitForEndOfFrame();
            Destroy(otherShape.gameObject);
        }
        else if (Mass < otherShape.Mass) {
            // Mirror case: this shape is the smaller one, so the other shape grows and raises its
            // MergeAction, and this object is destroyed.
            if (Merged) return;
            Merged = true;

            if (otherShape.CanGrow) {
                float s = (float)(1 + Mass / 2 / otherShape.Mass);
                otherShape.transform.localScale *= s;
            }

            Vector2 center = Vector2.Lerp(other.transform.position, transform.position, 0.5f);

            if (otherShape.MergeAction != null)
                otherShape.MergeAction(this, center, ShapeColor);

            await new WaitForEndOfFrame();
            Destroy(gameObject);
        }
    }

    private void OnNotMergable(MergableShape otherShape = null) {
        // While the cooldown is set, further bumps produce no face and no CollisionAction.
        if (HasSoundCooldown) return;

        if (WobblyAddon != null) {
            WobblyAddon.MakeFace(FaceState.Bump);
        }

        if (CollisionAction != null)
            CollisionAction();

        // The other shape is also put on cooldown, so its own callback for the same impact stays
        // silent.
        if (otherShape != null)
            otherShape.HasSoundCooldown = true;
        
        HasSoundCooldown = true;
        TriggerSoundCooldown(otherShape);
    }
    
    /// <summary>
    /// Clears both flags after one second; as async void, the caller carries on without waiting.
    /// </summary>
    private async void TriggerSoundCooldown(MergableShape otherShape) {
        await new WaitForSeconds(1f);
        if (otherShape != null)
            otherShape.HasSoundCooldown = false;
        
        HasSoundCooldown = false;
    }
}
