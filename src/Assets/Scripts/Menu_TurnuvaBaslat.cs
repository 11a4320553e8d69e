/*
 * Sets up a new tournament for the org chosen in Menu_YeniOrg. It first lists mTeams in four grids
 * by torba so the user can pick a team, then a "Drawing..." dialog runs DoCreateGroups, which
 * resets League, draws groups with one team per torba and fills the group grids. A second Next
 * shows "Loading..." and DoStart binds User to the picked team, saves, resets the first-show flags
 * of the tournament menus and opens Menu_Turnuva. _selRow carries the pick across both steps and
 * is read as group rows are added to mark the user's team.
 */
using Bitverse.Unity.Gui;
using System.Collections.Generic;

public class Menu_TurnuvaBaslat : BaseGUIMenu
{
    public static Menu_TurnuvaBaslat current;
    public BitGroup pnlTeams;
    public BitGroup pnlGroups;
    public GridController[] gridTeams;
    public GridController[] gridGroups;

    /// <summary>
    /// Row last clicked in the team grids; it is cleared on each show.
    /// </summary>
    GridRow _selRow;

    protected override void OnAwake()
    {
        current = this;
        Close();
    }

    protected override void OnStart()
    {
        foreach (GridController grid in gridTeams)
        {
            grid.RowMouseClick = Row_MouseClick;
        }

        foreach (GridController grid in gridGroups)
        {
            grid.NewRowAdded = NewRowAdded;
        }
    }

    protected override void OnShow()
    {
        NavBar.Show(this, NavButton.backNext, "back", "start");
        NavBar.SetTitle(Menu_YeniOrg.current.mOrg.ad, Menu_YeniOrg.current.mOrg.flag);

        _selRow = null;
        pnlTeams.Visible = true;
        pnlGroups.Visible = false;

        DataTable[] tables = new DataTable[4];
        for (int i = 0; i < 4; i++)
        {
            tables[i] = new DataTable();
        }

        foreach (DataTeam team in Menu_YeniOrg.current.mTeams)
        {
            // torba must be 1 to 4 because it indexes the four tables.
            Dictionary<string, object> row = tables[team.torba - 1].NewRow();
            row["team"] = team;
            row["ad"] = team.ad;
            row["logo"] = team.logo;
            row["guc"] = Menu.GetStarIcon(1, team.guc);
            // A country is shown only for club teams.
            row["ulke"] = team.tur==TeamType.club ? team.ulke.ToUpper() : string.Empty;
        }

        for (int i = 0; i < 4; i++)
        {
            gridTeams[i].BindTable(tables[i]);
        }

        // The panel height follows the first team grid's container height plus 25.
        pnlTeams.Size = new Size(pnlTeams.Size.Width, gridTeams[0].container.Size.Height + 25);

        Menu_Turnuva.current.UpdatePanelColors(Menu_YeniOrg.current.mOrg.kisa_ad);
    }

    protected override void OnClose()
    {
        Menu_Turnuva.current.UpdatePanelColors(string.Empty);
    }

    void NewRowAdded(object sender, GridRow row)
    {
        DataTeam team = row.items["team"] as DataTeam;
        // _selRow is set here, because OnNextClick only starts the draw after a row has been
        // picked.
        DataTeam sel = _selRow.items["team"] as DataTeam;
        if (team.id == sel.id)
        {
            row["ad"].Text += " *";
            row.control.SetColor(UnityEngine.Color.red);
        }
    }

    void Row_MouseClick(object sender, MouseEventArgs e)
    {
        GridRow r = sender as GridRow;
        // Resets the previous pick to white, so only one row is ever black.
        if (_selRow!=null) _selRow.control.SetColor(UnityEngine.Color.white);
        _selRow = r;
        _selRow.control.SetColor(UnityEngine.Color.black);
    }

    public override void OnBackClick()
    {
        Menu.Show(Menu.lastMenu);
    }

    public override void OnNextClick()
    {
        // Next works in two steps: while the team panel shows, a pick is required (without one the
        // title asks for it); once the groups are visible, Next starts the tournament.
        if (pnlGroups.Visible)
        {
            DialogBox.Show("Loading...", 0.8f, 3, new NotifyEvent(DoStart));
        }
        else
        {
            if (_selRow!=null)
            {
                NavBar.Show(this, NavButton.next, string.Empty, "next");
                NavBar.SetTitle(Menu_YeniOrg.current.mOrg.ad, Menu_YeniOrg.current.mOrg.flag);
                DialogBox.Show("Drawing...", 0.8f, 4, new NotifyEvent(DoCreateGroups));
            }
            else
            {
                NavBar.SetTitle("Select Your Team", null);
            }
        }
    }

    /// <summary>
    /// Draws a team of the given torba that is not yet in globalList, preferring one whose ulke is
    /// not already in localList. The ulke rule is dropped when fewer than 3 candidates remain or
    /// when every candidate's ulke is already there. For example, with candidates from countries A,
    /// A and B and a group holding A, only the B team can be returned.
    /// </summary>
    DataTeam SelectRandomTeam(int level, List<DataTeam> sourceList, List<DataTeam> globalList, List<DataTeam> localList)
    {
        List<DataTeam> temp = new List<DataTeam>();
        foreach (DataTeam team in sourceList)
        {
            if (team.torba == level)
            {
                DataTeam exsist = globalList.Find(x => x.id == team.id);
                if (exsist == null) temp.Add(team);
            }
        }
        while (true)
        {
            DataTeam team = Geom.SelectRandomObject(temp);
            if (temp.Count < 3 || temp.TrueForAll(x => localList.Exists(y => y.ulke == x.ulke)))
            {
                return team;
            }
            else
            {
                DataTeam exsist = localList.Find(x => x.ulke == team.ulke);
                if (exsist == null) return team;
            }
        }
    }

    void DoCreateGroups()
    {
        pnlTeams.Visible = false;
        pnlGroups.Visible = true;
        foreach (GridController grid in gridGroups)
        {
            grid.control.Visible = false;
        }

        // Group count and weekMode depend on kisa_ad; for example, "EU16" gives 6 groups of 4,
        // which is 24 teams. Any other kisa_ad leaves groupCount at 0, so no groups are drawn.
        int groupCount = 0;
        int weekMode = 0;

        DataOrg org = Menu_YeniOrg.current.mOrg;
        if (org.kisa_ad == "CL")
        {
            groupCount = 8;
            weekMode = 2;
        }
        else if (org.kisa_ad == "RU18")
        {
            groupCount = 8;
            weekMode = 1;
        }
        else if (org.kisa_ad == "EU16")
        {
            groupCount =  6;
            weekMode = 1;
        }
        else if (org.kisa_ad == "CA16")
        {
            groupCount = 4;
            weekMode = 1;
        }

        // Six or eight groups need the tall 600 panel, and four groups fit in 350.
        pnlGroups.Size = new Size(pnlGroups.Size.Width, groupCount > 4 ? 600 : 350);

        List<DataTeam> sourceList = Menu_YeniOrg.current.mTeams;
        List<DataTeam> globalList = new List<DataTeam>();

        // League state is reset and initialised with the org before any group is created.
        League.eliminated = false;
        League.phase = Phase.groups;
        League.Init(Menu_YeniOrg.current.mOrg);
        for (int i=0; i< groupCount; i++) 
        {
            List<DataTeam> localList = new List<DataTeam>();
            // Each group takes one team from each torba 1 to 4, so no group holds two teams from
            // the same torba.
            for (int t = 1; t < 5; t++)
            {
                DataTeam team = SelectRandomTeam(t, sourceList, globalList, localList);
                localList.Add(team);
                globalList.Add(team);
            }
            League.CreateGroup(Phase.groups, localList, weekMode);
        }

        // Each League group is bound to the grid with the same index, and grids past the group
        // count stay hidden.
        for (int i = 0; i < League.groups.Count; i++)
        {
            GroupManager gm = League.groups[i];
            DataTable dt = new DataTable();
            foreach (DataTeam team in gm.teams)
            {
                Dictionary<string, object> row = dt.NewRow();
                row["team"] = team;
                row["ad"] = team.ad;
                row["logo"] = team.logo;
                row["ulke"] = team.tur == TeamType.club ? team.ulke.ToUpper() : string.Empty;
            }
            gridGroups[i].BindTable(dt);
            gridGroups[i].control.Visible = true;
        }

        foreach (GridController grid in gridGroups)
        {
            // Every group grid gets the scale animation, including hidden ones.
            JQ.Scale(grid.control, 0.5f, 1, 0.5f);
        }
    }
    
    void DoStart()
    {
        try
        {
            // The game count is reset and the team is set up before GameData.Save, so the save
            // starts from this team.
            DataTeam team = _selRow.items["team"] as DataTeam;
            Game.gameCount = 0;
            User.SetupTeam(team);
            GameData.Save();
            Menu_Oyuncular.current.ResetFirstShow();
            Menu_Turnuva.current.ResetFirstShow();
            Menu_Gruplar.current.ResetFirstShow();
            Menu.Show(Menu_Turnuva.current);
        }
        catch (System.Exception e)
        {
            // On any exception an error dialog with the app version and the exception message is
            // shown, and this menu is reopened.
            DialogBox.ShowMsg("Loading Error - " + UnityEngine.Application.version + " - support@gamestudio.example" + System.Environment.NewLine + e.Message);
            Menu.Show(current);
        }
    }
}
