/*
 * Shows the results of League.group's current week after a match, highlighting the user's match.
 * Next returns to the league menu, and back does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class Menu_HaftaSonuc : BaseGUIMenu {
	
    //------------------------------------------------------------------#

    public static Menu_HaftaSonuc current;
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
        // When Game.match.durum is 0, the screen is skipped and the league menu opens. The return
        // leaves the title and grid untouched.
        if (Game.match.durum == 0)
        {
            Menu.Show(Menu_Lig.current);
            return;
        }

        // Uses group.week, while the fixtures screen uses nextWeek.
        Menu.SetTitle("week " + League.group.week + " results");

        NavBar.Show(this, NavButton.next, "back", "next");
        NavBar.SetTitle(League.org.ad, League.org.flag);

        LoadMatches(League.group.week);
    }

    /// <summary>
    /// Left empty, so the back button has no effect on this screen.
    /// </summary>
    public override void OnBackClick()
    {
    }

    public override void OnNextClick()
    {
        Menu.Show(Menu_Lig.current);
    }

    #endregion

    void NewRowAdded(object sender, GridRow row)
    {
        string my_id = User.team.id.ToString();

        // The user's match gets an asterisk on their team name and a yellow row, as on the
        // fixtures screen.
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
}
