/*
 * Sets up a quick match. OnMenuClick loads club or national teams sorted by name, and both grids
 * page through that same list independently, _limit teams at a time. Grid1 picks the user's team,
 * highlighted orange, and grid2 picks the rival, highlighted blue. Next builds a DataMatch from
 * the two chosen ids and opens the start screen, or blinks the title if either pick is missing.
 */
using UnityEngine;
using Bitverse.Unity.Gui;
using System.Collections.Generic;

public class Menu_HizliMac : BaseGUIMenu {

    //------------------------------------------------------------------#

    int _limit = 10;
    public static Menu_HizliMac current;
    public GridController grid1;
    public GridController grid2;
    public BitControl btn_n1;
    public BitControl btn_b1;
    public BitControl btn_n2;
    public BitControl btn_b2;

    List<DataTeam> _teams;
    int _start1;
    int _start2;

    /// <summary>
    /// Rows are rebuilt on each page load. The row-added callbacks re-point these fields when the
    /// selected team appears again.
    /// </summary>
    GridRow _selRow1;
    GridRow _selRow2;
	
	//------------------------------------------------------------------#
	
    #region BaseGUIMenu Functions
    
    protected override void OnAwake()
    {
        current = this;
        Close();
    }

    protected override void OnStart()
    {
        btn_n1.MouseClick += Btn_n1_MouseClick;
        btn_b1.MouseClick += Btn_b1_MouseClick;
        btn_n2.MouseClick += Btn_n2_MouseClick;
        btn_b2.MouseClick += Btn_b2_MouseClick;
        grid1.NewRowAdded = NewRowAdded1;
        grid2.NewRowAdded = NewRowAdded2;
        grid1.RowMouseClick = Row_MouseClick1;
        grid2.RowMouseClick = Row_MouseClick2;
    }

    protected override void OnShow()
    {

        NavBar.Show(this, NavButton.backNext, "back", "play");
        NavBar.SetTitle("Select Your and Rival Team", null);
    }

    public override void OnBackClick()
    {
            Menu.Show(Menu_Ana.current);
    }

    public override void OnNextClick()
    {
        if (_selRow1 != null && _selRow2 != null)
        {
            DataMatch m = new DataMatch();
            m.t1_id = (int)_selRow1.items["id"];
            m.t2_id = (int)_selRow2.items["id"];
            // Fresh team objects are created from the ids instead of reusing the listed DataTeam
            // objects. Nothing stops the same team being picked in both grids.
            m.team1 = DataManager.CreateTeam(m.t1_id);
            m.team2 = DataManager.CreateTeam(m.t2_id);
            User.SetupTeam(m.team1);
            Rival.SetupTeam(m.team2);
            Game.match = m;
            Game.matchMode = MatchMode.quick;

            Menu.Show(Menu_MacBaslat.current);
        }
        else
            NavBar.BilinkTitle();
    }

    public override bool OnMenuClick(int id)
    {
        // Menu id 0 loads clubs; any other id loads national teams.
        if (id == 0)
            _teams = DataManager.CreateTeams(TeamType.club);
        else
            _teams = DataManager.CreateTeams(TeamType.national);

        _teams.Sort(delegate(DataTeam x, DataTeam y)
        { return x.ad.CompareTo(y.ad); });

        foreach (DataTeam team in _teams)
            team.DefineOrg(Organisation.squad);

        // Selections and page offsets reset whenever a new list is loaded.
        _selRow1 = null;
        _selRow2 = null;
        _start1 = _start2 = 0;

        LoadTeams(grid1, 0);
        LoadTeams(grid2, 0);

        return true;
    }

    #endregion

    void Btn_n1_MouseClick(object sender, MouseEventArgs e)
    {
        // Wraps forward to the first page. With 25 teams and a limit of 10, the start goes 0, 10,
        // 20, then back to 0.
        _start1 += _limit;
        if (_start1 >= _teams.Count)
            _start1 = 0;

        LoadTeams(grid1, _start1);
    }

    void Btn_b1_MouseClick(object sender, MouseEventArgs e)
    {
        _start1 -= _limit;
        // Wraps backward to the start of the last page. With 25 teams this gives 24 - 4 = 20, and
        // with 20 teams 19 - 9 = 10.
        if (_start1 < 0)
            _start1 = (_teams.Count - 1) - ((_teams.Count - 1) % _limit);

        LoadTeams(grid1, _start1);
    }

    void Btn_n2_MouseClick(object sender, MouseEventArgs e)
    {
        _start2 += _limit;
        if (_start2 >= _teams.Count)
            _start2 = 0;

        LoadTeams(grid2, _start2);
    }

    void Btn_b2_MouseClick(object sender, MouseEventArgs e)
    {
        _start2 -= _limit;
        if (_start2 < 0)
            _start2 = (_teams.Count - 1) - ((_teams.Count - 1) % _limit);

        LoadTeams(grid2, _start2);
    }

    void LoadTeams(GridController grid, int start)
    {
       
        DataTable dt = new DataTable();

        // Stops at the end of the list, so the last page can hold fewer than _limit rows.
        for (int i = start; i < start + _limit; i++)
        {
            if (i >= _teams.Count)
                break;

            DataTeam team = _teams[i];

            Dictionary<string, object> item = dt.NewRow();
            item["team"] = team;
            item["id"] = team.id;
            item["ad"] = team.ad;
            item["logo"] = team.logo;
            item["ulke"] = team.ulke.ToUpper();

        }
        grid.BindTable(dt);
    }

    void NewRowAdded1(object sender, GridRow row)
    {
        // When paging back to the selected team, this restores its highlight and points _selRow1
        // at the new row. A later click then blackens the visible row.
        if (_selRow1 != null && _selRow1.items["id"].ToString() == row.items["id"].ToString())
        {
            _selRow1 = row;
            row.control.SetColor(Trans.MakeColor(255,175,0,255));
        }
    }

    void NewRowAdded2(object sender, GridRow row)
    {
        if (_selRow2 != null && _selRow2.items["id"].ToString() == row.items["id"].ToString())
        {
            _selRow2 = row;
            row.control.SetColor(Trans.MakeColor(0,175,255,255));
        }
    }

    void Row_MouseClick1(object sender, MouseEventArgs e)
    {
        GridRow row = sender as GridRow;
        // The old selection is reset to black before the new row is coloured.
        if (_selRow1 != null)
            _selRow1.control.SetColor(Color.black);
        
        _selRow1 = row;
        row.control.SetColor(Trans.MakeColor(255,175,0,255));
    }

    void Row_MouseClick2(object sender, MouseEventArgs e)
    {
        GridRow row = sender as GridRow;
        if (_selRow2 != null)
            _selRow2.control.SetColor(Color.black);

        _selRow2 = row;
        row.control.SetColor(Trans.MakeColor(0,175,255,255));
    }

}
