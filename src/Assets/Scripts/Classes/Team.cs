/*
 * Keeps one side's match state: its players, goalkeeper, score, shot count, data and rival. Home
 * or away is decided by comparing against Game.homeTeam and Game.awayTeam. Shooters are picked in
 * rotation by shotCount.
 */
using UnityEngine;
using System.Collections.Generic;

public class Team
{
	public GkController gkPlayer;

	public int score;

    public int shotCount;

    public DataTeam data;

    public List<PlayerController> players;

    public Team rivalTeam;

    public Team(DataTeam Data)
    {
        data = Data;
        players = new List<PlayerController>();
    }

    public bool isHomeTeam
    {
        get{ return Game.homeTeam == this; }
    }

    public bool isAwayTeam
    {
        get { return Game.awayTeam == this; }
    }

    /// <summary>
    /// Cycles through the first five entries of players. For example, shotCount 7 gives 7 % 5 = 2,
    /// the third player.
    /// </summary>
    public PlayerController GetNextShooter()
    {
        return players[shotCount % 5];
    }

    /// <summary>
    /// Works on a copy of players, so the team list is never changed. Each pick is removed from the
    /// pool, so the result holds no duplicates.
    /// </summary>
    public List<PlayerController> SelectRandomPlayers(int count, PlayerController exceptPlayer = null)
    {
        List<PlayerController> ret = new List<PlayerController>();
        List<PlayerController> list = new List<PlayerController>(players);
        if (list.Contains(exceptPlayer)) list.Remove(exceptPlayer);
        for (int i = 0; i < count; i++)
        {
            PlayerController o = Geom.SelectRandomObject(list);
            ret.Add(o);
            list.Remove(o);
        }
        return ret;
    }
}
