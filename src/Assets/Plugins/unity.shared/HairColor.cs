/// <summary>
/// Hair colour choices; black is the first member and the default.
/// </summary>
public enum HairColor {
    black,
    light,
    white,
    Brown,
    yellow
}
