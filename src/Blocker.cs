using UnityEngine;

/// <summary>
/// An obstacle, frozen and released with the shapes.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class Blocker : MonoBehaviour {
}
