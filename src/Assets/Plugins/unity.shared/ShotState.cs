/// <summary>
/// States of a shot; none is the first member and the default.
/// </summary>
public enum ShotState {
    none,
    begin,
    shooting,
    Out,
    goal
}
