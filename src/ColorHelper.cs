/*
 * Maps each shape colour to a fixed RGB colour; Red, and any value not listed, falls through to
 * the default reddish tone.
 */
using UnityEngine;

public static class ColorHelper {
    public static Color ColorForType(ShapeColorType type) {
        switch (type) {
            case ShapeColorType.Yellow:
                return new Color(1f, 0.8f, 0.2f);
            case ShapeColorType.Blue:
                return new Color(0.25f, 0.5f, 0.95f);
            case ShapeColorType.Green:
                return new Color(0.35f, 0.8f, 0.35f);
            default:
                return new Color(0.9f, 0.25f, 0.25f);
        }
    }
}
