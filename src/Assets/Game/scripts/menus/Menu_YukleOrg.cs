/*
 * Lists saved games, one row per organisation of a chosen team type, and opens the chosen save.
 * OnMenuClick picks the team type, and LoadDatas puts each organisation's save into a table bound
 * to the grid. The grid calls NewRowAdded for each row; it fills the cells and stores the
 * organisation in the row's items. RowClick keeps the clicked row in _selRow for DoStart, which
 * the loading dialog calls later. DoStart reads the save and organisation back from that row and
 * shows either the league menu or the tournament menus.
 */
using UnityEngine;
using Bitverse.Unity.Gui;
using System.Collections.Generic;
using System;

//--------------------------------------------------------------------------------------------------
public class Menu_YukleOrg : BaseGUIMenu {
//--------------------------------------------------------------------------------------------------
	public static Menu_YukleOrg current;
	public BitControl               btn_new;

	//--------------------------------------------------------------------------------------------------
	public      GridController grid;
	/// <summary>
	/// Set by RowClick and read by DoStart, which runs later from the dialog callback, so it must
	/// still hold the clicked row then.
	/// </summary>
	private     GridRow        _selRow;
	//--------------------------------------------------------------------------------------------------


	//--------------------------------------------------------------------------------------------------
	protected override void OnAwake() {
		current    = this;

		// Closed at awake so the menu starts hidden until Menu.Show opens it.
		Close();
	}

	//--------------------------------------------------------------------------------------------------
	protected override void OnStart() {
		AddClick(btn_new, Btn_NewClick);

		// These callbacks must be set before LoadDatas binds a table, or rows get no cell text and
		// no "org" entry.
		grid.NewRowAdded = NewRowAdded;
		grid.RowMouseClick = RowClick;

	}


	//--------------------------------------------------------------------------------------------------
	protected override void OnShow()  {
		NavBar.Show(this, NavButton.back, "back", "next");
	}


	//--------------------------------------------------------------------------------------------------
	override public void OnBackClick() {
		Menu.Show(Menu_Ana.current);
	}
	//--------------------------------------------------------------------------------------------------
	override public void OnNextClick() {
	}

	//--------------------------------------------------------------------------------------------------
	override public bool OnMenuClick(int id) {
		// Id 0 loads club organisations; any other id loads national ones.
		if (id == 0)
			LoadDatas(TeamType.club);
		else
			LoadDatas(TeamType.national);
		return true;
	}


	//--------------------------------------------------------------------------------------------------
	void  LoadDatas(TeamType type) {
		DataTable table = new DataTable();
		List<DataOrg>  orgs = DataManager.CreateOrgs(type);
		foreach (DataOrg org in orgs)
		try {
		    // If loading throws, the error is logged and no row is created, so that organisation
		    // has no row in the grid.
		    GameData save   = DataFile.LoadClass<GameData>("game_"+org.id);
			Dictionary<string, object> row = table.NewRow();
			row["object"] = save;
		} catch (Exception error) {
			Debug.Log(error.Message);
		}
		
		grid.BindTable(table);
		// The height is 60 per row plus one extra row of 60. For example, 3 rows give 60 × 4 =
		// 240.
		grid.control.Size  = new Bitverse.Unity.Gui.Size(grid.control.Size.Width, 60 * (grid.rows.Count+1));
	}

	//--------------------------------------------------------------------------------------------------
	void Btn_NewClick(object sender, MouseEventArgs e) {
		Menu.Show(Menu_YeniOrg.current);
	}
	//--------------------------------------------------------------------------------------------------
	void NewRowAdded(object sender, GridRow row) {
		GameData    save   = row.data as GameData;

		DataOrg      org    = DataManager.CreateOrg(save.org_id);
		DataTeam     team   = DataManager.CreateTeam(save.team_id);
		int          week   = save.week;
		string       status = string.Empty;
		// A week below 1 is shown as week 1.
		if (week < 1)
			week = 1;

		// This is the same test DoStart uses to choose the league menu. For example, 20 teams at
		// week 3 give "Week   3 / 19".
		if (org.num == 1 && org.takim_tur == TeamType.club)
			status = "Week   " + week+ " / " + (DataManager.GetTeamCount(org.id)-1);
		else
			status = "Week   " + week;

		// A phase from groups to final replaces the week text. The phase none keeps the week text.
		if (save.phase == Phase.groups)
			status = "Groups";
		else if (save.phase == Phase.roundOf16)
			status = "Round of 16";
		else if (save.phase == Phase.quarterFinals)
			status = "Quarter Finals";
		else if (save.phase == Phase.semiFinals)
			status = "Semi Finals";
		else if (save.phase == Phase.final)
			status = "Final";

		row["o_logo"].Image = org.logo;
		row["o_ad"].Text    = org.ad;
		row["t_logo"].Image = team.logo;
		row["t_ad"].Text    = team.ad.ToUpper();
		row["durum"].Text   = status;

		// DoStart reads this entry back, so it must exist on every row that can be clicked.
		row.items.Add("org", org);
	}

	//--------------------------------------------------------------------------------------------------
	void RowClick(object sender, MouseEventArgs e) {
		_selRow = sender as GridRow;
		NavBar.Hide();
		// DoStart runs through the dialog callback, after the bar is hidden.
		DialogBox.Show("Loading...", 0.8f, 0.5f, DoStart);
	}

	//--------------------------------------------------------------------------------------------------
	void DoStart() {
		GameData save = _selRow.data as GameData;
		DataOrg  org  = _selRow.items["org"] as DataOrg;

		// The game counter is reset before the save is loaded, and the first-show flags are reset
		// before any menu is shown.
		Game.gameCount = 0;
		GameData.Load(save);

		Menu_Oyuncular.current.ResetFirstShow();

		if (org.num == 1 && org.takim_tur == TeamType.club) {
			Menu_Lig.current.ResetFirstShow();
			Menu.Show(Menu_Lig.current);
		} else {
			Menu_Turnuva.current.ResetFirstShow();
			Menu_Gruplar.current.ResetFirstShow();
			Menu.Show(Menu_Turnuva.current);
		}
	}
}
