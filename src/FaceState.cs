/// <summary>
/// Sad comes first: it is the default, and WobblyAddon.Awake needs the default not to be Happy.
/// </summary>
public enum FaceState {
    Sad,
    Happy,
    Bump
}
