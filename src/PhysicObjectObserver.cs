/*
 * Snapshots every MergableShape and Blocker present at Awake into lists; objects created later are
 * not added.
 */
using System.Collections.Generic;
using UnityEngine;

public class PhysicObjectObserver : MonoBehaviour {
    public List<MergableShape> Shapes {get; private set;}
    public List<Blocker> Blockers {get; private set;}

    private void Awake() {
        Shapes = new List<MergableShape>(FindObjectsOfType<MergableShape>());
        Blockers = new List<Blocker>(FindObjectsOfType<Blocker>());
    }
}
