/*
 * Runs the group-stage screen, which has three panels. Panel 0 shows one group's standing and its
 * fixtures week by week. Panel 1 shows every group's standing side by side. Panel 2 shows every
 * group's matches for one selected week. On the first show it fetches the groups and the user's
 * group, ties each group to its grids by group id and fills all grids. Later clicks reload only
 * the affected grids, using _selGroup and _selWeek as the clamped navigation position. The
 * row-added callbacks mark the user's team with an asterisk.
 */
using UnityEngine;
using System.Collections.Generic;
using Bitverse.Unity.Gui;

public class Menu_Gruplar : BaseGUIMenu {

   
    //------------------------------------------------------------------#

    public static Menu_Gruplar current;
    /// <summary>
    /// Indexed by ShowPanel's argument: 0 is group details, 1 is all standings and 2 is all matches
    /// of a week.
    /// </summary>
    public BitControl[] panels;
    public GridController grid_standing;
    /// <summary>
    /// Grid i holds week i + 1 of the group shown in the details panel. LoadGroupMatches uses only
    /// the first weekCount entries.
    /// </summary>
    public GridController[] grid_weeks;
    /// <summary>
    /// OnShow and LoadWeekMatches index grid_groups and grid_matches by GroupManager.id, so each
    /// array must be longer than the largest group id.
    /// </summary>
    public GridController[] grid_groups;
    public GridController[] grid_matches;

    /// <summary>
    /// Fetched once, on the first show. Back navigation returns to this group, and NextWeek_Click
    /// takes its upper bound from it.
    /// </summary>
    GroupManager _myGroup;

    List<GroupManager> _groups;

    int _activePanel;
    int _selWeek;
    /// <summary>
    /// Position in _groups, not a group id.
    /// </summary>
    int _selGroup;

	
	//------------------------------------------------------------------#
	
    #region BaseGUIMenu Functions
    protected override void OnAwake()
    {
        current = this;
        Close();
    }

    protected override void OnStart()
    {
        foreach (GridController grid in grid_weeks)
        {
            // Week grids and match grids bind the same t1_id/t2_id columns, so they share the
            // match row callback.
            grid.NewRowAdded = NewMatchRowAdded;
        }

        foreach (GridController grid in grid_matches)
        {
            grid.NewRowAdded = NewMatchRowAdded;
            grid.RowMouseClick = GroupRow_Click;
            // A click on the grid control itself, or on one of its rows, opens that group's
            // details on panel 0.
            AddClick(grid.control, OpenGroup_Click);
        }

        foreach (GridController grid in grid_groups)
        {
            grid.NewRowAdded = NewRowAdded;
            grid.RowMouseClick = GroupRow_Click;
            AddClick(grid.control, OpenGroup_Click);
        }

        grid_standing.NewRowAdded = NewRowAdded;

        AddClick(GetControl("btn back group"), BackGroup_Click);
        AddClick(GetControl("btn next group"), NextGroup_Click);
        AddClick(GetControl("btn back week") , BackWeek_Click);
        AddClick(GetControl("btn next week") , NextWeek_Click);
        AddClick(GetControl("btn all groups"), ShowAllGroups_Click);
        AddClick(GetControl("btn all matches"), ShowAllMatches_Click);

    }

    protected override void OnShow()
    {
        // Data is loaded only once. Later shows leave the grids and the selection as they were.
        if (isFirstShow)
        {
            _groups = League.GetGroups(Phase.groups);
            _myGroup = League.GetGroup(Phase.groups, User.team);

            ShowPanel(0);
            ShowGroupDetails(_myGroup);
            LoadWeekMatches(_myGroup.week);

            foreach(GroupManager group in _groups)
            {
                // The group is stored on the grid so that OpenGroup_Click can recover it from the
                // clicked control.
                grid_groups[group.id].data = group;
                grid_matches[group.id].data = group;
                LoadGroupStandign(group, grid_groups[group.id]);
            }
        }
    }

    public override void OnBackClick()
    {
        // On the details panel, back leaves to the main menu. On any other panel it returns to the
        // user's own group, not the group viewed last.
        if (_activePanel == 0)
            Menu.Show(Menu_Ana.current);
        else
        {
            ShowPanel(0);
            ShowGroupDetails(_myGroup);
        }
    }

    #endregion

    void ShowPanel(int panel)
    {
        foreach (BitControl c in panels)
            c.Visible = false;

        _activePanel = panel;
        panels[panel].Visible = true;

        // Only the left label depends on the panel. The right label reads "next" once the team is
        // eliminated, otherwise "next match".
        if (panel == 0)
            NavBar.SetButtons(NavButton.backNext, "exit", League.eliminated ? "next" : "next match");
        else
            NavBar.SetButtons(NavButton.backNext, "back", League.eliminated ? "next" : "next match");
    }

    /// <summary>
    /// Builds one row per entry of group.stats, in list order. NewRowAdded then shows the status
    /// marker on the first two rows of that order.
    /// </summary>
    void LoadGroupStandign(GroupManager group, GridController grid)
    {

        DataTable dt = new DataTable();

        foreach (DataMatchStats stat in group.stats)
        {
            Dictionary<string, object> item = dt.NewRow();

            item["t_id"] = stat.takim_id;
            item["logo"] = stat.team.logo;
            item["ad"] = stat.team.ad;
            item["o"] = stat.o;
            item["g"] = stat.g;
            item["b"] = stat.b;
            item["m"] = stat.m;
            item["a"] = stat.a;
            item["y"] = stat.y;
            // A positive goal average gets an explicit sign: 3 becomes "+3", while 0 stays "0" and
            // -2 stays "-2".
            item["av"] = stat.av > 0 ? "+" + stat.av : stat.av.ToString();
            item["p"] = stat.p;
            
        }

        grid.BindTable(dt);
        grid.columnText = "Group " + group.name;
        

    }

    void NewRowAdded(object sender, GridRow row)
    {
        // The cast requires t_id to hold an int; it is filled from stat.takim_id.
        if ((int)row.items["t_id"] == User.team.id)
        {
            row["ad"].Text += " *";

            // The eliminated tag goes only on the large detail standing, and only while the league
            // is still in the group phase.
            if (League.eliminated && League.phase == Phase.groups && row.grid==grid_standing)
            {
                row["ad"].Text += " (Eleminated)";
                row["ad"].Color = Color.red;
            }
        }

        // Row indices 0 and 1 show the status control; all other rows hide it.
        row["status"].Visible = row.rowIndex < 2;
    }

    /// <summary>
    /// Fills one grid with a group's matches for a 1-based week. With nextWeek 3, weeks 1 to 3 show
    /// the status control and week 3 gets the teal colour; the other weeks are grey.
    /// </summary>
    void LoadMatches(int week, GroupManager group, GridController grid)
    {
        List<DataMatch> matches = group.GetWeekMatches(week);

        DataTable dt = new DataTable();
        foreach(DataMatch m in matches)
        {
            Dictionary<string, object> item = dt.NewRow();
            item["t1_id"] = m.t1_id;
            item["t2_id"] = m.t2_id;
            item["ad1"] = m.team1.ad;
            item["ad2"] = m.team2.ad;
            item["logo1"] = m.team1.logo;
            item["logo2"] = m.team2.logo;
            item["skor"] = m.Score("V");
        }

        grid.BindTable(dt);
        grid.control.FindControl("status").Visible = week <= group.nextWeek;

        Color color = Trans.MakeColor(120,120,120,255);
        if(week == group.nextWeek)
            color = Trans.MakeColor(15, 190, 165, 255);

        grid.control.FindControl("_columnText").Color = color;
        grid.control.FindControl("status").Color = color;
    }

    void NewMatchRowAdded(object sender, GridRow row)
    {
        string my_id = User.team.id.ToString();

        // Because of the else-if, only one side is marked, the home side if both ids matched.
        if (row.items["t1_id"].ToString() == my_id)
            row["ad1"].Text += " *";
        else if (row.items["t2_id"].ToString() == my_id)
            row["ad2"].Text += " *";
    }

    void LoadGroupMatches(GroupManager group)
    {

        // Hiding every grid first keeps week grids beyond this group's weekCount hidden when a
        // group with more weeks was shown before.
        foreach (GridController grid in grid_weeks)
            grid.control.Visible = false;

        for (int i = 0; i < group.weekCount; i++)
        {
            LoadMatches(i + 1, group, grid_weeks[i]);
            grid_weeks[i].control.Visible = true;
        }
    }

    void LoadWeekMatches(int week)
    {
        _selWeek = week;

        GetControl("title week").FindControl("text").Text = "Week " + week;
        
        foreach (GridController grid in grid_matches)
        {
            grid.control.Visible = false;
            grid.control.CenterHorizontal = false;
            grid.control.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        }

        foreach (GroupManager group in _groups)
        {
            GridController grid = grid_matches[group.id];
            LoadMatches(week, group, grid);
            grid.columnText = "Group " + group.name;
            grid.control.Visible = true;

            // With fewer than six groups the match grids are centered horizontally; otherwise they
            // stretch between left and right.
            if (_groups.Count < 6)
            {
                grid.control.CenterHorizontal = true;
                grid.control.Anchor = AnchorStyles.Horizontal;
            }
        }
    }

    void ShowGroupDetails(GroupManager group)
    {
        // IndexOf gives -1 for a group not in the list. In that case the back button moves to 0,
        // because it clamps -2 up to 0.
        _selGroup = _groups.IndexOf(group);
        LoadGroupMatches(group);
        LoadGroupStandign(group, grid_standing);

    }

    void BackGroup_Click(object sender, MouseEventArgs e)
    {
        // Steps back one group and stops at the first; there is no wrap-around. Details are
        // redrawn only when the index actually changed.
        int start = _selGroup;
        start--;

        if (start < 0)
            start = 0;

        if (start != _selGroup)
        {
            _selGroup = start;
            ShowGroupDetails(_groups[start]);
        }
    }

    void NextGroup_Click(object sender, MouseEventArgs e)
    {
        int start = _selGroup;
        start++;

        if (start > _groups.Count - 1)
            start = _groups.Count - 1;

        if (start != _selGroup)
        {
            _selGroup = start;
            ShowGroupDetails(_groups[start]);
        }
    }

    void BackWeek_Click(object sender, MouseEventArgs e)
    {
        int start = _selWeek;
        start--;

        // The week is clamped to the range 1 to the user's group's weekCount, even though all
        // groups' matches are shown.
        if (start < 1)
            start = 1;

        if (start != _selWeek)
            LoadWeekMatches(start);
    }

    void NextWeek_Click(object sender, MouseEventArgs e)
    {
        int start = _selWeek;
        start++;

        if (start > _myGroup.weekCount)
            start = _myGroup.weekCount;

        if (start != _selWeek)
            LoadWeekMatches(start);
    }

    void GroupRow_Click(object sender, MouseEventArgs e)
    {
        // Forwards the row's grid control as the sender, so OpenGroup_Click does the same lookup
        // for row clicks and grid clicks.
        OpenGroup_Click((sender as GridRow).grid.control, e);
    }

    void OpenGroup_Click(object sender, MouseEventArgs e)
    {
        ShowPanel(0);
        // The sender must be a control with a GridController whose data is the GroupManager
        // assigned in OnShow.
        GroupManager group = (sender as BitControl).GetComponent<GridController>().data as GroupManager;
        ShowGroupDetails(group);
    }

    void ShowAllGroups_Click(object sender, MouseEventArgs e)
    {
        ShowPanel(1);
        ShowGroups();
    }

    void ShowAllMatches_Click(object sender, MouseEventArgs e)
    {
        ShowPanel(2);
        // Both panels lay out only the standing grids; the match grids were laid out by
        // LoadWeekMatches.
        ShowGroups();
    }

    void ShowGroups()
    {
        foreach (GridController grid in grid_groups)
        {
            grid.control.Visible = false;
            grid.control.CenterVertical = false;
            grid.control.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        }
        
        // These grids are indexed by list position here, while OnShow fills them by group.id. This
        // expects ids to run from 0 to Count - 1.
        for(int i = 0; i < _groups.Count; i++)
        {
            grid_groups[i].control.Visible = true;
            JQ.Scale(grid_groups[i].control, 0.5f, 1, 0.5f);

            // With fewer than six groups the standing grids are centered vertically; otherwise
            // they stretch between left and right.
            if(_groups.Count < 6)
            {
                grid_groups[i].control.CenterVertical = true;
                grid_groups[i].control.Anchor = AnchorStyles.Vertical;
            }
        }
    }

}
