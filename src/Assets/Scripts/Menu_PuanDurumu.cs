/*
 * Shows league standings and fixtures. Two standings grids toggle between a top-ten view and a
 * lower-table view, and the first view is chosen from the user team's rank. The fixture area
 * switches between all matches of one week (_week) and a ten-week window of the user team's
 * matches (_teamWeek). The back and next buttons step whichever fixture grid is visible. Row hooks
 * mark the user's team and whitened unplayed matches.
 */
using UnityEngine;
using Bitverse.Unity.Gui;
using System;
using System.Collections.Generic;

public class Menu_PuanDurumu : BaseGUIMenu
{
	public static Menu_PuanDurumu current = null;

    public BitControl btn_up;
    public BitControl btn_down;
    public BitControl btn_allFixture;
    public BitControl btn_teamFixture;

	public Texture iconDown;
	public Texture iconFix;
	public Texture iconUp;

	public GridController grid_standing1;
	public GridController grid_standing2;
	public GridController grid_allFixture;
	public GridController grid_teamFixture;

	/// <summary>
	/// Holds which standings view the next Standing_Click will load: 1 for top ten plus bottom
	/// three, 2 for top three plus ranks 11 onward.
	/// </summary>
	int _showGrid;
	int _week;
	int _teamWeek;

	protected override void OnAwake()
    {
		current = this;
		Close();
	}

    protected override void OnStart()
    {
		grid_standing1.NewRowAdded = NewRowAdded;
		grid_standing2.NewRowAdded = NewRowAdded;
		grid_allFixture.NewRowAdded = NewAllFixtureRowAdded;
		grid_teamFixture.NewRowAdded = NewTeamFixtureRowAdded;

		AddClick(btn_up, Standing_Click);
		AddClick(btn_down, Standing_Click);
        AddClick(GetControl("btn back"), BackWeek_Click);
        AddClick(GetControl("btn next"), NextWeek_Click);
        AddClick(btn_allFixture, Btn_AllFixtureClick);
        AddClick(btn_teamFixture, Btn_TeamFixtureClick);
	}

    protected override void OnShow()
    {
		DataMatchStats stats = League.group.GetTeamStats(User.team.id);
		_week = League.group.week;
		_teamWeek = 1;
		// A team ranked 1-10 starts on the top-ten view, and any other rank starts on the lower
		// view, because Standing_Click loads the view this value names.
		_showGrid = (stats.num < 11) ? 1 : 2;
		Standing_Click(null, default(MouseEventArgs));
		Btn_AllFixtureClick(null, default(MouseEventArgs));
	}

	void Standing_Click(object sender, MouseEventArgs e)
    {
		// With 20 teams, view 1 loads ranks 1-10 and 18-20, with the second grid at y 404. View 2
		// loads ranks 1-3 and 11-20, with the second grid at y 124. Each call flips _showGrid, so
		// both buttons toggle between the views.
		if (_showGrid == 1)
        {
			_showGrid = 2;
			LoadStandign(grid_standing1, 1, 10);
            LoadStandign(grid_standing2, League.group.teamCount - 2, League.group.teamCount);
            grid_standing2.control.Location = new Point(0, 404);
        }
        else if (_showGrid == 2)
        {
			_showGrid = 1;
			LoadStandign(grid_standing1, 1, 3);
			LoadStandign(grid_standing2, 11, League.group.teamCount);
            grid_standing2.control.Location = new Point(0, 124);
        }
    }

    void LoadStandign(GridController grid, int startNum, int endNum)
    {
		DataTable dt = new DataTable();

        // startNum and endNum are 1-based inclusive ranks, read as stats indexes startNum-1 to
        // endNum-1.
        for (int i = startNum - 1; i < endNum; i++)
        {
			DataMatchStats stats = League.group.stats[i];
            Dictionary<string, object> data = dt.NewRow();

            data["t_id"] = stats.takim_id;
            data["num"] = stats.num;
            data["logo"] = stats.team.logo;
            data["ad"] = stats.team.ad.ToUpper();
            data["o"] = stats.o;
            data["g"] = stats.g;
            data["b"] = stats.b;
            data["m"] = stats.m;
            data["a"] = stats.a;
            data["y"] = stats.y;
            // Positive differences get a plus sign, e.g. 5 gives "+5" while 0 gives "0" and -3
            // gives "-3".
            data["av"] = (stats.av > 0) ? "+" + stats.av : stats.av.ToString();
            data["p"] = stats.p;

            if (stats.up == PtsUp.down)
            {
                data["status"] = iconDown;
            }
            else if (stats.up == PtsUp.up)
            {
                data["status"] = iconUp;
            }
            else
            {
                data["status"] = iconFix;
            }
        }
        grid.BindTable(dt);
    }

    void NewRowAdded(object sender, GridRow row)
    {
        if ((int)(row.items["t_id"]) == User.team.id)
        {
            row["ad"].Text += " *";
            row.control.SetColor(Trans.MakeColor(110, 0, 0));
        }

        // Movement arrows show only after at least one game and while the group is not complete.
        row["status"].Visible = (Game.gameCount > 0) && !League.group.isComplated;

        // Only templates that contain a "cup" control show it, and only for rank 1 once the group
        // is complete.
        if (row["cup"] != null)
        {
            row["cup"].Visible = row.intValue("num") == 1 && League.group.isComplated;
        }
    }

    void NewAllFixtureRowAdded(object sender, GridRow row)
    {
        string userTid = User.team.id.ToString();

        if (row.items["t1_id"].ToString() == userTid)
        {
            row["ad1"].Text += " *";
            row.control.SetColor(Color.red);
        }
        else if (row.items["t2_id"].ToString() == userTid)
        {
            row["ad2"].Text += " *";
            row.control.SetColor(Color.red);
        }

        // Matches with "-" as their score get a white block; LoadAllMatches and LoadTeamMatches
        // pass "-" to Score.
        if (row["skor"].Text == "-")
        {
            row["block"].Color = Color.white;
        }
    }

    void NewTeamFixtureRowAdded(object sender, GridRow row)
    {
        string userTid = User.team.id.ToString();

        if (row.items["t1_id"].ToString() == userTid)
        {
            row["ad1"].Text += " *";
        }
        else if (row.items["t2_id"].ToString() == userTid)
        {
            row["ad2"].Text += " *";
        }

        if (row["skor"].Text == "-")
        {
            row["block"].Color = Color.white;
        }
    }

    void LoadAllMatches(int week)
    {
        List<DataMatch> matches = League.group.GetWeekMatches(week);

        DataTable dt = new DataTable();

        foreach (DataMatch m in matches)
        {
            Dictionary<string, object> data = dt.NewRow();

            data["t1_id"] = m.t1_id;
            data["t2_id"] = m.t2_id;

            data["ad1"] = m.team1.kisa_ad;
            data["ad2"] = m.team2.kisa_ad;

            data["logo1"] = m.team1.logo;
            data["logo2"] = m.team2.logo;

            data["skor"] = m.Score("-");
		}

		grid_allFixture.BindTable(dt);
		grid_allFixture.columnText = "WEEK " + week;
	}

    void LoadTeamMatches(int startWeek)
    {
        List<DataMatch> matches = League.group.GetTeamMatches(MatchFindType.all, User.team.id);
        DataTable dt = new DataTable();

        foreach (DataMatch m in matches)
        {
            // Keeps only the ten weeks startWeek to startWeek+9, e.g. startWeek 11 keeps weeks
            // 11-20.
            if (m.hafta >= startWeek && m.hafta <= startWeek + 9)
            {
                Dictionary<string, object> data = dt.NewRow();

                data["t1_id"] = m.t1_id;
                data["t2_id"] = m.t2_id;

                data["ad1"] = m.team1.kisa_ad;
                data["ad2"] = m.team2.kisa_ad;

                data["logo1"] = m.team1.logo;
                data["logo2"] = m.team2.logo;

                data["skor"] = m.Score("-");
                data["hafta"] = "WEEK  " + m.hafta;
            }
        }

        grid_teamFixture.BindTable(dt);
        grid_teamFixture.columnText = User.team.ad.ToUpper();
	}

	void BackWeek_Click(object sender, MouseEventArgs e)
    {
        // Only the visible fixture grid is paged. The all-matches view steps one week, and the
        // team view steps ten weeks; both clamp at week 1.
        if (grid_allFixture.control.Visible)
        {
			_week--;
            if (_week < 1)
            {
				_week = 1;
			}
			LoadAllMatches(_week);
		}
        else if (grid_teamFixture.control.Visible)
        {
			_teamWeek -= 10;
            if (_teamWeek < 1)
            {
				_teamWeek = 1;
			}
			LoadTeamMatches(_teamWeek);
		}        
    }

    void NextWeek_Click(object sender, MouseEventArgs e)
    {
        if (grid_allFixture.control.Visible)
        {
			_week++;
			if (_week > League.group.weekCount)
			{
				_week = League.group.weekCount;
			}
			LoadAllMatches(_week);
		}
        else if (grid_teamFixture.control.Visible)
        {
			_teamWeek += 10;
            // The team window is clamped so it ends on the last week; e.g. with 38 weeks it moves
            // 1, 11, 21, then 29 (showing 29-38).
            if (_teamWeek > League.group.weekCount - 9)
            {
				_teamWeek = League.group.weekCount - 9;
			}
			LoadTeamMatches(_teamWeek);
		}
    }

    void Btn_AllFixtureClick(object sender, MouseEventArgs e)
    {
		btn_allFixture.SetColor(Trans.MakeColor(133, 36, 144));
		btn_teamFixture.SetColor(Color.black);
		grid_allFixture.control.Visible = true;
		grid_teamFixture.control.Visible = false;
		// Each switch reloads the grid at the week already stored, so paging position is kept
		// between tabs.
		LoadAllMatches(_week);
    }

    void Btn_TeamFixtureClick(object sender, MouseEventArgs e)
    {
		btn_allFixture.SetColor(Color.black);
		btn_teamFixture.SetColor(Trans.MakeColor(133, 36, 144));
		grid_allFixture.control.Visible = false;
		grid_teamFixture.control.Visible = true;
		LoadTeamMatches(_teamWeek);
	}
}
