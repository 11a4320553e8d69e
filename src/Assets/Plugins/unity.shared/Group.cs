/// <summary>
/// Group letters A to H, with none as the default value.
/// </summary>
public enum Group {
    none,
    A,
    B,
    C,
    D,
    E,
    F,
    G,
    H
}
