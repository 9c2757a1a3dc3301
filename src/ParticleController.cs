/*
 * Spawns effect prefabs as children of this object. CheckForShapes hooks every MergableShape
 * present at that moment, playing a pop in the shape's colour at each merge point and one
 * invisibility effect per round. Hearts play on request, and Reset clears the round flag and
 * destroys the spawned effects.
 */
using Extensions;
using UnityEngine;

public class ParticleController : MonoBehaviour {
    public GameObject PopFx;
    public GameObject InvisibleFx;
    public GameObject HeartFx;
    private bool _invisibleFxShown;

    /// <summary>
    /// Only shapes in the scene at call time get handlers; shapes created later are not hooked.
    /// </summary>
    public void CheckForShapes() {
        foreach (MergableShape shape in FindObjectsOfType<MergableShape>()) {
            shape.MergeAction += AddPopFx;

            if (shape.gameObject.HasComponent<ShapeVisibility>()) {
                shape.GetComponent<ShapeVisibility>().BecameInvisibleAction += AddInvisibleFx;
            }
        }
    }

    private void AddInvisibleFx(Vector2 position) {
        // Only the first shape that leaves the view gets an effect until Reset clears the flag.
        if (_invisibleFxShown)
            return;

        _invisibleFxShown = true;
        GameObject fx = Instantiate(InvisibleFx, position, Quaternion.identity);
        fx.transform.parent = transform;
    }

    private void AddPopFx(MergableShape shape, Vector2 position, ShapeColorType shapeColor) {
        ParticleSystem particle = Instantiate(PopFx, position, Quaternion.identity).GetComponent<ParticleSystem>();
        particle.transform.parent = transform;
        ParticleSystem.ColorOverLifetimeModule colorModule = particle.colorOverLifetime;
        Color c = ColorHelper.ColorForType(shapeColor);

        // The colour stays constant while alpha fades from 1 at birth to 0 at the end of each
        // particle's lifetime.
        Gradient grad = new Gradient();
        grad.SetKeys(new GradientColorKey[] { new GradientColorKey(c, 0.0f), new GradientColorKey(c, 1.0f) },
                     new GradientAlphaKey[] { new GradientAlphaKey(1.0f, 0.0f), new GradientAlphaKey(0.0f, 1.0f) });

        colorModule.color = grad;
    }

    public void Reset() {
        _invisibleFxShown = false;
        // Destroy is deferred to the end of the frame, so childCount stays fixed during the loop
        // and every child is removed.
        for (int i = 0; i < transform.childCount; i++) {
            Destroy(transform.GetChild(i).gameObject);
        }
    }

    public void PlayHeartsAt(Vector2 position) {
        GameObject fx = Instantiate(HeartFx, position, Quaternion.identity);
        fx.transform.parent = transform;
    }
}
