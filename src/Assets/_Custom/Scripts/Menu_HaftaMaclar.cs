/*
 * Lists the fixtures of the upcoming week in League.group, highlighting the user's match. The next
 * button sets up that match against the rival and opens the match start screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class Menu_HaftaMaclar : BaseGUIMenu {
	//------------------------------------------------------------------#

    public static Menu_HaftaMaclar current;
    public GridController grid;

	//------------------------------------------------------------------#
	
    #region BaseGUIMenu Functions
    protected override void OnAwake()
    {
        current = this;
        Close();
    }

    protected override void OnStart()
    {
        grid.NewRowAdded = NewRowAdded;

    }

    protected override void OnShow()
    {
        // The title and the loaded week both come from League.group.nextWeek.
        Menu.SetTitle("week " + League.group.nextWeek + " matches");
        NavBar.Show(this, NavButton.backNext, "back", "go match");
        NavBar.SetTitle(League.org.ad, League.org.flag);

        LoadMatches(League.group.nextWeek);
    }

    public override void OnBackClick()
    {
        Menu.Show(Menu_Lig.current);
    }

    public override void OnNextClick()
    {
        StartMatch();
    }


    #endregion

    void NewRowAdded(object sender, GridRow row)
    {
        string my_id = User.team.id.ToString();

        // The user's match gets an asterisk on their team name and a yellow row.
        if (row.items["t1_id"].ToString() == my_id)
        {
            row["ad1"].Text += " *";
            row.control.SetColor(Color.yellow);
        }
        else if (row.items["t2_id"].ToString() == my_id)
        {
                row["ad2"].Text += " *";
                row.control.SetColor(Color.yellow);
        }
    }
 
    void LoadMatches(int week)
    {
        List<DataMatch> matches = League.group.GetWeekMatches(week);

        DataTable dt = new DataTable();

        foreach (DataMatch m in matches)
        {
            Dictionary<string, object> item = dt.NewRow();
            item["t1_id"] = m.t1_id;
            item["t2_id"] = m.t2_id;
            item["ad1"] = m.team1.ad;
            item["ad2"] = m.team2.ad;
            item["logo1"] = m.team1.logo;
            item["logo2"] = m.team2.logo;
            item["skor"] = m.Score("vs");
        }

        grid.BindTable(dt);
    }

    void StartMatch()
    {

        // The match is looked up through the current phase's next week and the user's group in
        // that phase, not through League.group, which the list uses.
        int week = League.GetNextWeek(League.phase);

        DataMatch match =  League.GetGroup(League.phase, User.team).GetMatch(week, User.team.id);

        // The rival is whichever side of the match is not the user's team.
        if (User.team.id == match.team1.id)
            Rival.SetupTeam(match.team2);
        else
            Rival.SetupTeam(match.team1);

        // Game.match must be set before the start screen opens, because that screen reads it in
        // its OnShow.
        Game.match = match;
        Game.matchMode = MatchMode.league;

        Menu.Show(Menu_MacBaslat.current);
    }
}
