/// <summary>
/// The four shape colours; Red comes first, so it is the default value.
/// </summary>
public enum ShapeColorType {
    Red,
    Yellow,
    Blue,
    Green
}
