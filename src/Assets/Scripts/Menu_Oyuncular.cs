/*
 * Shows the user's line-up screen. All players are listed across two grids of up to 11 rows, shown
 * one at a time. A third grid shows the current squad from User.GetAcePlayers, keeper first.
 * Dragging works in three steps: mouse-down on a non-squad row starts it, entering a squad row
 * sets the target, and mouse-up over the squad grid swaps the two. The swap goes through
 * User.ChangeSquadPlayers, then the game saves and both lists reload. _selRowControl and
 * _targetRowControl hold the drag state between these handlers and are cleared on every mouse-up.
 */
using UnityEngine;
using Bitverse.Unity.Gui;
using System;
using System.Collections.Generic;

public class Menu_Oyuncular : BaseGUIMenu
{
	public static Menu_Oyuncular current = null;

	public BitControl moveIcon;

	public GridController grid1;
	public GridController grid2;
    public GridController gridPlayers;

	BitControl _selRowControl;
	BitControl _targetRowControl;

	protected override void OnAwake()
    {
		current = this;
		Close();
	}

    protected override void OnStart()
    {
		moveIcon.Data = null;
		moveIcon.Visible = false;

		grid1.NewRowAdded = NewRowAdded;
		grid2.NewRowAdded = NewRowAdded;
		gridPlayers.NewRowAdded = NewSquadRowAdded;

		control.MouseMove += Control_MouseMove;

		AddClick("btn_list1", OpenList_Click);
		AddClick("btn_list2", OpenList_Click);
    }

    protected override void OnShow()
    {
        // Grids are filled and animated only on the first show; later shows keep the existing
        // rows.
        if (isFirstShow)
        {
			grid1.control.Visible = true;
			grid2.control.Visible = false;

            LoadPlayers(GridAnim.startTopRight);
            LoadSquadPlayers(GridAnim.startTopRight);

			GetControl("takim_logo").Image = User.team.logo;
			GetControl("takim_ad").Text = User.team.ad + "  -  Line Up";
        }
	}

	/// <summary>
	/// The two list grids swap visibility, so only one is shown at a time when they start out
	/// opposite as in OnShow.
	/// </summary>
	void OpenList_Click(object sender, MouseEventArgs e)
    {
		grid1.control.Visible = !grid1.control.Visible;
		grid2.control.Visible = !grid2.control.Visible;
	}

    public void LoadPlayers(GridAnim anim)
    {
        DataTable dt1 = new DataTable();
        DataTable dt2 = new DataTable();

        foreach (Player p in User.players)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();

            data["player"] = p;
            data["poz"] = p.data.pozisyon.ToString();
            data["foto"] = p.photo;
            data["ad"] = p.data.ad;
            data["guc"] = p.data.kalite;
            data["mac"] = p.stats.mac;
            data["kurtaris"] = p.stats.kurtaris;
            data["sut"] = p.stats.sut;
            data["gol"] = p.stats.gol;
            data["block"] = p.GetPosColor();

            // The first 11 players go to grid1 and the rest to grid2; e.g. 15 players split into
            // 11 and 4.
            if (dt1.rows.Count < 11)
            {
                dt1.AddRow(data);
            }
            else
            {
                dt2.AddRow(data);
            }
        }
        grid1.anim = anim;
        grid2.anim = anim;

        grid1.BindTable(dt1);
        grid2.BindTable(dt2);
    }

    public void LoadSquadPlayers(GridAnim anim)
    {
        DataTable dt = new DataTable();

        List<Player> lp = User.GetAcePlayers();

        foreach (Player p in lp)
        {
            // The squad list comes from User.GetAcePlayers, so the keeper is row 0 as in the match
            // screens.
            Dictionary<string, object> data = dt.NewRow();

            data["player"] = p;
            data["poz"] = p.data.pozisyon.ToString();
            data["foto"] = p.photo;
            data["ad"] = p.data.ad;
            data["guc"] = p.data.kalite;
            data["block"] = p.GetPosColor();
        }

        gridPlayers.anim = anim;
        gridPlayers.BindTable(dt);
    }

    bool IsSquadPlayer(Player p)
    {
        // A player is in the squad if their id is the squad's gk id or any shooter id.
        if (p.data.id == User.squad.gk)
        {
            return true;
        }
        foreach (int pn in User.squad.shooters)
        {
            if (p.data.id == pn)
            {
                return true;
            }
        }
        return false;
    }

    void NewRowAdded(object sender, GridRow row)
    {
        int num = row.rowIndex + 1;
        Player p = row.items["player"] as Player;

        // grid2 continues the numbering from grid1, so its row index 0 is shown as 12.
        if (row.grid == grid2)
        {
            num += 11;
        }

        row.control.Data = p;
        row["num"].Text = num.ToString();

        // Only non-squad players get drag handlers; squad players are highlighted instead and
        // cannot be dragged.
        if (!IsSquadPlayer(p))
        {
            row["select"].MouseDown += Row_MouseDown;
            row["select"].MouseUp += Row_MouseUp;
        }
        else
        {
            row["ad"].Color = Trans.MakeColor(255, 195, 0);
        }

        // A player with any goals gets a yellow gol value and the goal icon.
        if (row.intValue("gol") > 0)
        {
            row["gol"].Color = Color.yellow;
            row["icon_gol"].Visible = true;
        }
        else
        {
            row["icon_gol"].Visible = false;
        }
    }

    void NewSquadRowAdded(object sender, GridRow row)
    {
        string str = row.rowIndex.ToString();

        if (str == "0")
        {
            str = "GK";
        }

        row["num"].Text = str;
        row.control.Data = row.items["player"];
        // Squad rows only record a drop target, and only while a drag is in progress.
        row["select"].MouseEnter += Row_MouseEnter;
    }

    void Row_MouseDown(object sender, MouseEventArgs e)
    {
        _selRowControl = (sender as BitControl).Parent;
        // The picked row shrinks to 85% as feedback; Row_MouseUp restores it to 1.
        _selRowControl.SetScale(0.85f);
        Player p = _selRowControl.Data as Player;
        moveIcon.Data = p;
        moveIcon.Image = p.photo;
    }

    void Control_MouseMove(object sender, Vector2 pos)
    {
        if (_selRowControl != null)
        {
            moveIcon.Visible = true;
            // The icon is centred on the cursor horizontally and placed 15 units above its own
            // height; e.g. a 60x60 icon with the cursor at (300, 400) is placed at (270, 325)
            // before the screen conversion.
            pos.x -= moveIcon.Size.Width / 2;
            pos.y -= moveIcon.Size.Height + 15;
            Rect r = moveIcon.AbsolutePosition;
            r.position = control.Stage.ToScreenCoord(pos);
            moveIcon.AbsolutePosition = r;
        }
    }

	void Row_MouseUp(object sender, MouseEventArgs e)
    {
		// A swap needs a dragged row, a squad row entered during the drag, and the cursor still
		// over the squad grid at release. In every other case the drag is just cancelled.
		if (_selRowControl != null && _targetRowControl != null && gridPlayers.control.IsControlHover)
        {
			User.ChangeSquadPlayers(_targetRowControl.Data as Player, _selRowControl.Data as Player);
			GameData.Save();

			// Both lists reload with GridAnim.none so the swap shows without replaying the entry
			// animation.
			LoadPlayers(GridAnim.none);
			LoadSquadPlayers(GridAnim.none);
		}
		if (_selRowControl != null)
        {
			_selRowControl.SetScale(1);
		}
        // Drag state is cleared on every release so the next mouse move does not show the icon.
        _selRowControl = null;
        _targetRowControl = null;
        moveIcon.Data = null;
        moveIcon.Visible = false;
	}

	void Row_MouseEnter(object sender, Vector2 pos)
    {
        if (_selRowControl != null)
        {
            _targetRowControl = (sender as BitControl).Parent;
        }
	}
}
