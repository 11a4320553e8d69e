/// <summary>
/// Foot with B, L and R, and GD with none as its default.
/// </summary>
public enum Foot {
    B,
    L,
    R
}
public enum GD {
    none,
    front,
    frontR,
    frontL,
    back,
    backL,
    backR,
    left,
    right,
    centre
}
