/// <summary>
/// Skin colour choices; white is the first member and the default.
/// </summary>
public enum SkinColor {
    white,
    dark,
    black
}
