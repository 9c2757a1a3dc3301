using System.Linq;

/// <summary>
/// Complete when exactly one unmerged shape of its colour is left.
/// </summary>
public class ColorLevelObjective : LevelObjective {
    public ShapeColorType ColorType;

    public override bool Completed() =>
        FindObjectsOfType<MergableShape>().Count(shape => shape.ShapeColor == ColorType && !shape.Merged) == 1;
}
