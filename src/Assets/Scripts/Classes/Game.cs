/*
 * Holds the shared state of the current game as static fields that other code sets and reads.
 * Initialize records whether the platform is mobile and sets the match mode to none, so it must
 * run before isMobile is read.
 */
using UnityEngine;

public static class Game
{
    public static DataMatch match;
    public static MatchMode matchMode;
    public static GameMode mode;
    public static Weather weather;
    public static string scene;

    public static Team homeTeam;
    public static Team awayTeam;
    public static Team myTeam;
    public static Team rivalTeam;

    public static int gameCount;
    public static bool isPause;
    public static bool isMobile;

    public static void Initialize()
    {
        isMobile = Application.isMobilePlatform;
        matchMode = MatchMode.none;
    }
}
