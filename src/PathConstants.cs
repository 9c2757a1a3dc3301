/*
 * Builds the data folder, the bundled captures folder and the player-data file path once, when the
 * type loads.
 */
using System.IO;
using UnityEngine;

public static class PathConstants {
    public static readonly string DataPath = Path.Combine(Application.persistentDataPath, "Data");
    public static readonly string DefaultCapturePath = Path.Combine(Application.streamingAssetsPath, "Captures");
    /// <summary>
    /// This path is relative and is not rooted at either folder above.
    /// </summary>
    public static readonly string PlayerDataJson = Path.Combine("Player", "playerdata.json");
}
