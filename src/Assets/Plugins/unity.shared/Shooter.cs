/// <summary>
/// Who takes a shot; none is the default value.
/// </summary>
public enum Shooter {
    none,
    human,
    pc
}
