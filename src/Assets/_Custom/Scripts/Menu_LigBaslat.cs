/*
 * Lets the user pick their club before a new league starts. It lists Menu_YeniOrg's teams, the
 * first ten in grid1 and the rest in grid2, with one selection across both. Start shows a loading
 * dialog whose callback resets the league state, builds a single group from all teams, saves, and
 * opens the league menu.
 */
using System;
using UnityEngine;
using Bitverse.Unity.Gui;
using System.Collections.Generic;

public class Menu_LigBaslat : BaseGUIMenu
{
	//------------------------------------------------------------------#

    public static Menu_LigBaslat current;
    public GridController grid1;
    public GridController grid2;

    GridRow _selRow;

	//------------------------------------------------------------------#
	
    #region BaseGUIMenu Functions
    
    protected override void OnAwake()
    {
        current = this;
        Close();
    }

    protected override void OnStart()
    {
        grid1.NewRowAdded = NewRowAdded;
        grid2.NewRowAdded = NewRowAdded;
        grid1.RowMouseClick = Row_MouseClick;
        grid2.RowMouseClick = Row_MouseClick;
    }

    protected override void OnShow()
    {
        JQ.Show(grid1.control);
        JQ.Show(grid2.control);

        NavBar.Show(this, NavButton.backNext, "back", "start");
        NavBar.SetTitle(Menu_YeniOrg.current.mOrg.ad, Menu_YeniOrg.current.mOrg.flag);

        // The selection is cleared on every show.
        _selRow = null;

        DataTable dt1 = new DataTable();
        DataTable dt2 = new DataTable();


        // With fewer than ten teams, indexing past the end throws. The empty catch then leaves
        // grid1 with the rows built so far.
        try
        {
            for (int i = 0; i < 10; i++)
            {
                DataTeam team = Menu_YeniOrg.current.mTeams[i];
                Dictionary<string, object> row = dt1.NewRow();
                row["team"] = team;
                row["ad"] = team.ad;
                row["logo"] = team.logo;
                row["guc"] = Menu.GetStarIcon(1, team.guc);
            }
        }
        catch (Exception)
        { }

        try
        {
            // Bounded by Count, so this catch is reached only if reading a team's fields or its
            // star icon throws.
            for (int ii = 10; ii < Menu_YeniOrg.current.mTeams.Count; ii++)
            {
                DataTeam team2 = Menu_YeniOrg.current.mTeams[ii];
                Dictionary<string, object> row2 = dt2.NewRow();
                row2["team"] = team2;
                row2["ad"] = team2.ad;
                row2["logo"] = team2.logo;
                row2["guc"] = Menu.GetStarIcon(1, team2.guc);
            }
        }
        catch (Exception)
        { }

        grid1.BindTable(dt1);
        grid2.BindTable(dt2);
    }

    #endregion

    void NewRowAdded(object sender, GridRow row)
    {
        row.control.playSound = true;
    }

    /// <summary>
    /// One selection spans both grids: the previous row turns black and the clicked row turns red.
    /// </summary>
    void Row_MouseClick(object sender, MouseEventArgs e)
    {
        GridRow row = sender as GridRow;
        if (_selRow != null)
            _selRow.control.SetColor(Color.black);


        _selRow = row;
        row.control.SetColor(Color.red);
    }

    public override void OnBackClick()
    {
        Menu.Show(Menu_YeniOrg.current);
    }

    public override void OnNextClick()
    {
        // Without a selection, the title asks for a club instead of starting.
        if (_selRow != null)
        {
            NavBar.Hide();
            JQ.Hide(grid1.control);
            JQ.Hide(grid2.control);
            DialogBox.Show("Loading...", 0.8f, 3, DoStart);
        }
        else
            NavBar.SetTitle("Select Your Club");
    }

    void DoStart()
    { 
        try
        {
            // The game count, elimination flag and phase are reset before League.Init, so the new
            // league does not inherit the previous one's state.
            DataTeam team = _selRow.items["team"] as DataTeam;
            Game.gameCount = 0;
            User.SetupTeam(team);
            League.eliminated = false;
            League.phase = Phase.none;
            League.Init(Menu_YeniOrg.current.mOrg);

            League.CreateGroup(Phase.none, Menu_YeniOrg.current.mTeams, 1);
            GameData.Save();

            // Resetting these flags makes those menus reload their data on their next show.
            Menu_Oyuncular.current.ResetFirstShow();
            Menu_Lig.current.ResetFirstShow();

            Menu.Show(Menu_Lig.current);
        }
        catch (Exception ex)
        {
            // On any failure, shows the app version and the exception message, then shows this
            // menu again.
            DialogBox.ShowMsg("Loading Error - " + Application.version + " - support@game-studio.example" + Environment.NewLine + ex.Message);
            Menu.Show(current); 
        }

    }

}
