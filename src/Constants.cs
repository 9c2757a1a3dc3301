/*
 * Holds one shared value, a mid grey named for pads.
 */
using UnityEngine;

public static class Constants {
    public static readonly Color PadColor = new Color(0.6f, 0.6f, 0.6f);
}
