/*
 * Shows the end-of-match summary: team logos and names, the final score, and one grid per side
 * listing its keeper and shooters. OnShow fills the panels from Game.match, Game.homeTeam and
 * Game.awayTeam and records the time it opened. The next button only responds after a one-second
 * delay. It then runs SaveGame and loads the "menu" scene. In league or tournament mode, SaveGame
 * also advances the fixture, adds this match to the user's player stats and saves. In other modes
 * it only stores the score on Game.match.
 */
using UnityEngine;
using Bitverse.Unity.Gui;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class Menu_MacSonu : BaseGUIMenu
{
	public static Menu_MacSonu current = null;

	public BitControl btn_next;
    public BitControl pnl_score;
    public GridController grid1;
    public GridController grid2;

    /// <summary>
    /// Time.time when the panel was last shown; Next_Click compares against it to ignore clicks in
    /// the first second.
    /// </summary>
    float _showTime = 0;

	protected override void OnAwake()
    {
		current = this;
		Close();
	}

    protected override void OnStart()
    {
        AddClick(btn_next, Next_Click);

        // Both grids share one row hook, which relies on LoadPlayers putting the keeper in row 0.
        grid1.NewRowAdded = NewRowAdded;
        grid2.NewRowAdded = NewRowAdded;
    }

    protected override void OnShow()
    {
        pnl_score.FindControl("logo1").Image = Game.match.team1.logo;
        pnl_score.FindControl("ad1").Text = Game.match.team1.ad;

        pnl_score.FindControl("logo2").Image = Game.match.team2.logo;
        pnl_score.FindControl("ad2").Text = Game.match.team2.ad;

        pnl_score.FindControl("score").Text = Game.homeTeam.score + " - " + Game.awayTeam.score;

        LoadPlayers(grid1, Game.homeTeam);
        LoadPlayers(grid2, Game.awayTeam);

        _showTime = Time.time;

        Ads.Show(AdsShowResult);
    }

    public void LoadPlayers(GridController grid, Team team)
    {
        DataTable dt = new DataTable();

        // The keeper goes in first so NewRowAdded can label row index 0 as "GK"; shooters follow
        // in team.players order.
        dt.AddRow(CreateRow(team.gkPlayer));

        foreach (PlayerController pc in team.players)
        {
            dt.AddRow(CreateRow(pc));
        }
        grid.BindTable(dt);
    }

    Dictionary<string, object> CreateRow(BasePlayerController p)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();

        data["player"] = p;
        data["poz"] = p.player.data.pozisyon.ToString();
        data["foto"] = p.player.photo;
        data["ad"] = p.player.data.ad;
        data["guc"] = p.player.data.kalite;
        data["block"] = p.player.GetPosColor();
        // Formatted as "saved / shotCount of the player's team", e.g. 3 saves with a shotCount of
        // 5 gives "3 / 5".
        data["kurtaris"] = p.saved + " / " + p.team.shotCount;

        // Keepers get black; an outfield player with fewer than one goal gets red, and one with
        // any goal gets green, so every integer goal count gets a colour.
        if (p.isGkPlayer)
        {
            data["gol"] = Color.black;
        }
        else if (p.goal < 1)
        {
            data["gol"] = Color.red;
        }
        else if (p.goal > 0)
        {
            data["gol"] = Color.green;
        }

        return data;
    }

    void NewRowAdded(object sender, GridRow row)
    {
        string str = row.rowIndex.ToString();

        // Row 0 holds the keeper, so it shows "GK" and the kurtaris column; every other row shows
        // its index and the gol marker instead.
        if (str == "0")
        {
            str = "GK";
            row["gol"].Visible = false;
            row["kurtaris"].Visible = true;
        }
        else
        {
            row["gol"].Visible = true;
            row["kurtaris"].Visible = false;
        }

        row["num"].Text = str;
        // Attaches the player controller to the row control so it can be reached from the row
        // later.
        row.control.Data = row.items["player"];
    }

	void Next_Click(object sender, MouseEventArgs e)
    {
        // Example: if the panel opened at Time.time 10.0, a click at 10.8 is ignored and a click
        // at 11.2 saves and leaves.
        if (_showTime + 1 < Time.time)
        {
		    SaveGame();
		    SceneManager.LoadScene("menu");
        }
	}

    void AdsShowResult(UnityEngine.Advertisements.ShowResult result)
    {
    }

    void SaveGame()
    {
        if (Game.matchMode == MatchMode.league || Game.matchMode == MatchMode.tournament)
        {
            // nextWeek is read before IncGroupsWeek advances the phase week further down.
            int nextWeek = League.GetNextWeek(League.phase);

            bool playEkLig = false;
            bool playEkMaclar = false;

            // playEkLig is set only when the organisation's kisa_ad is "CL"; playEkMaclar is set
            // in league mode, for "CL", or during the group phase.
            if (League.org.kisa_ad == "CL")
            {
                playEkLig = true;
            }

            if (Game.matchMode == MatchMode.league || League.org.kisa_ad == "CL" || League.phase == Phase.groups)
            {
                playEkMaclar = true;
            }

            League.PlayGroupsWeekMatches(League.phase, nextWeek, playEkLig, playEkMaclar);

            League.IncGroupsWeek(League.phase);

            // Only the user's team (Game.myTeam) has its stats accumulated; the keeper gets a
            // match and its saves, and each shooter gets a match, shots and goals.
            Game.myTeam.gkPlayer.player.stats.mac++;
            Game.myTeam.gkPlayer.player.stats.kurtaris += Game.myTeam.gkPlayer.saved;

            foreach (PlayerController pc in Game.myTeam.players)
            {
                pc.player.stats.mac++;
                pc.player.stats.sut += pc.shot;
                pc.player.stats.gol += pc.goal;
            }

            Game.gameCount++;

            // Marks the fixture as played (durum 1) and copies the home and away scores before
            // GameData.Save persists everything.
            Game.match.durum = 1;
            Game.match.skor1 = Game.homeTeam.score;
            Game.match.skor2 = Game.awayTeam.score;

            GameData.Save();
        }
        else
        {
            // Fikstüre gerek olmadan oynanan maçlar için
            Game.match.durum = 1;
            Game.match.skor1 = Game.homeTeam.score;
            Game.match.skor2 = Game.awayTeam.score;
        }
    }
}
