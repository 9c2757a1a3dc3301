/*
 * Styles a static pad. It tints any SpriteRenderer or ProtoShape2D with the pad colour, puts the
 * sprite at sorting order 0, makes sure a 2D collider exists, and on Start moves the object to the
 * "CollidingObjects" layer.
 */
using Extensions;
using UnityEngine;

public class Pad : MonoBehaviour {
    private void Awake() {
        InitComponents();
    }

    private void Start() {
        gameObject.layer = LayerMask.NameToLayer("CollidingObjects");
    }

    private void InitComponents() {
        SpriteRenderer sprite = gameObject.GetComponent<SpriteRenderer>();
        
        if (sprite != null) {
            sprite.color = Constants.PadColor;
            sprite.sortingOrder = 0;
        }
        
        ProtoShape2D proto = gameObject.GetComponent<ProtoShape2D>();
        
        if (proto != null) {
            proto.color1 = proto.color2 = Constants.PadColor;
        }
        
        // A PolygonCollider2D is added only when no 2D collider is present.
        if (!gameObject.HasComponent<Collider2D>()) {
            gameObject.AddComponent<PolygonCollider2D>();
        }
    }
}
