/*
 * Shared value sets for game options, positions, match modes and states. Phase carries display
 * text in Description attributes.
 */
using System.ComponentModel;

public enum GameLevel {
    easy,
    hard
}

public enum GameMode {
    penalty,
    freeKick
}

public enum GkAction {
    none,
    stepping,
    attack
}
public enum GraphicLevel {
    low,
    high
}
public enum MainPos {
    G,
    D,
    M,
    F
}
public enum MatchFindType {
    all,
    played,
    unplayed
}
public enum MatchMode {
    none,
    quick,
    league,
    tournament
}
public enum PtsUp {
    none,
    down,
    fix,
    up
}
public enum RenderMode {
    Opaque,
    Fade,
    Transparent
}
public enum Phase {
    none,
    [Description("Groups")]
    groups,
    /// <summary>
    /// Menu_YukleOrg writes the same display strings itself rather than reading these attributes.
    /// </summary>
    [Description("Round of 16")]
    roundOf16,
    [Description("Quarter Finals")]
    quarterFinals,
    [Description("Semi Finals")]
    semiFinals,
    [Description("Final")]
    final
}

public enum Weather {
    clear,
    rain,
    snow
}
