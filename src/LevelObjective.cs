/*
 * Base objective that never reports completion; subclasses override Completed.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelObjective : MonoBehaviour
{
    public virtual bool Completed() => false;
}
