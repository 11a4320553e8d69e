/*
 * Runs the in-match HUD. OnStart hides the play controls, fills the score and team panels, builds
 * both teams' player objects and starts the camera. It then plays the intro panel, which hands
 * control to Menu_OyunModu. Once a mode is picked, StartGame reveals the HUD and resets the game
 * controller. The jump buttons either choose a goal side for the keeper in penalty mode or make
 * the wall jump in other modes. A countdown set by StartTimer runs in Update while Game.isPause is
 * false, then fires its callback once.
 */
using UnityEngine;
using Bitverse.Unity.Gui;
using System;
using System.Collections.Generic;

public class Menu_Oyun : BaseGUIMenu
{
	public static Menu_Oyun current = null;

	public GameObject playerObj;

	public RuntimeAnimatorController gkAC;
	public RuntimeAnimatorController pAC;

	public BitGroup btn_pause;
	public BitGroup btn_jumpLeft;
	public BitGroup btn_jumpRight;

	public BitControl pnl_match;
	public BitControl pnl_scoreBoard;
    public BitControl pnl_goals1;
    public BitControl pnl_goals2;
    public BitControl pnl_player1;
	public BitControl pnl_player2;
	public BitControl pnl_timer;

	public Texture2D img_gloveL;
	public Texture2D img_gloveR;

    public Texture2D img_arrowL;
	public Texture2D img_arrowR;

    /// <summary>
    /// Seconds left on the countdown; -1 means no timer is running.
    /// </summary>
    float _timerTime = -1;
    BitControl _timerControl;
    NotifyEvent _timerCallBack;

	protected override void OnAwake()
    {
		current = this;
	}

    protected override void OnStart()
    {
		Show();
		
		AddClick(btn_pause, Pause_Click);
		AddEnter(btn_jumpLeft, JumpLeft_Click);
		AddEnter(btn_jumpRight, JumpRight_Click);

		btn_jumpLeft.Visible = false;
		btn_jumpRight.Visible = false;
		pnl_scoreBoard.Visible = false;
		pnl_player1.Visible = false;
		pnl_player2.Visible = false;
		pnl_timer.Visible = false;
        btn_pause.Visible = false;

		pnl_scoreBoard.FindControl("team1").Text = Game.match.team1.kisa_ad;
		pnl_scoreBoard.FindControl("team2").Text = Game.match.team2.kisa_ad;

		pnl_player1.FindControl("logo").Image = Game.match.team1.logo;
		pnl_player2.FindControl("logo").Image = Game.match.team2.logo;

		pnl_match.FindControl("logo1").Image = Game.match.team1.logo;
		pnl_match.FindControl("ad1").Text = Game.match.team1.ad;

		pnl_match.FindControl("logo2").Image = Game.match.team2.logo;
		pnl_match.FindControl("ad2").Text = Game.match.team2.ad;

		// The title defaults to the friendly label, shows the week number in league mode, or shows
		// the match's phase name in tournament mode.
		string matchStr = "Friendly Match";

        if (Game.matchMode == MatchMode.league)
        {
			matchStr = "Week " + Game.match.hafta;
        }
        else if (Game.matchMode == MatchMode.tournament)
        {
            matchStr = Game.match.PhaseName();
        }

        pnl_match.FindControl("title").Text = matchStr;

        // Teams are built here so Game.homeTeam, Game.awayTeam and Game.myTeam exist before the
        // mode menu or StartGame uses them.
        CreateTeams();

        CameraController.current.StartMoving(4, 5, 1);
		CameraController.current.SetLookTarget(Points.goalCenter);

        // Nested callbacks: the intro panel fades in, JQ.Trigger's callback fades it out, and then
        // this HUD closes and the mode-selection menu opens.
        pnl_match.Fade(0, 1, 0.6f, (BitControl ctrl)
            =>
            {
                JQ.Trigger(2, (BitControl c)
                    =>
                    {
                        pnl_match.Fade(0, 0.6f, (BitControl c2)
                            =>
                            {
                                Close();
                                Menu_OyunModu.current.Show();
                            }
                        );
                    }
                );
            }
        );
    }

    void CreateTeams()
    {
		Game.homeTeam = new Team(Game.match.team1);
		Game.awayTeam = new Team(Game.match.team2);

        Game.homeTeam.rivalTeam = Game.awayTeam;
        Game.awayTeam.rivalTeam = Game.homeTeam;

        // The user's side is whichever of team1 or team2 matches User.team.id, so the user may be
        // home or away.
        if (Game.match.team1.id == User.team.id)
        {
			Game.myTeam = Game.homeTeam;
            Game.rivalTeam = Game.awayTeam;
        }
        else
        {
			Game.myTeam = Game.awayTeam;
            Game.rivalTeam = Game.homeTeam;
        }

		// The user's list comes from User and the opponent's from Rival; both go through the same
		// keeper-first layout.
		CreatePlayers(Game.myTeam, User.GetAcePlayers());
		CreatePlayers(Game.rivalTeam, Rival.GetAcePlayers());
	}

    void CreatePlayers(Team team, List<Player> p)
    {
        // Element 0 of the list always becomes the goalkeeper, so the list needs at least one
        // entry; elements 1..Count-1 become shooters in order.
        team.gkPlayer = Instantiate(playerObj).AddComponent<GkController>();
		team.gkPlayer.Setup(team, p[0], gkAC);

        for (int i = 1; i < p.Count; i++)
        {
            PlayerController pc = Instantiate(playerObj).AddComponent<PlayerController>();
			pc.Setup(team, p[i], pAC);
			team.players.Add(pc);
        }
    }

	public void StartGame()
    {
        // Penalty mode uses glove images on the jump buttons and other modes use arrows, so the
        // same two buttons serve both modes.
        if (Game.mode == GameMode.penalty)
        {
			btn_jumpLeft.bgImage = img_gloveL;
			btn_jumpRight.bgImage = img_gloveR;
		}
        else
        {
			btn_jumpLeft.bgImage = img_arrowL;
			btn_jumpRight.bgImage = img_arrowR;
		}

		pnl_scoreBoard.Visible = true;
		pnl_player1.Visible = true;
		pnl_player2.Visible = true;
        btn_pause.Visible = true;

        // Unpausing lets Update's countdown run again.
        Game.isPause = false;

		GameController.current.ResetStates();
	}

	void Pause_Click(object sender, MouseEventArgs e)
    {
		// The HUD closes while the pause menu is shown; Game.isPause stops the countdown in
		// Update.
		Close();

		Game.isPause = true;
		Menu_Duraklat.current.Show();
	}

	public void JumpLeft_Click(object sender, Vector2 v)
    {
        // In penalty mode a press hides the buttons and commits the keeper to the left side; in
        // other modes both buttons trigger the same wall jump.
        if (Game.mode == GameMode.penalty)
        {
			ShowGlove(false);
			GkController.current.SelectArea(Area.goalLeft);
		}
        else
        {
			(GameController.current as GameController1).JumpWallPlayers();
		}
	}

	public void JumpRight_Click(object sender, Vector2 v)
    {
        if (Game.mode == GameMode.penalty)
        {
			ShowGlove(false);
			GkController.current.SelectArea(Area.goalRight);
		}
        else
        {
			(GameController.current as GameController1).JumpWallPlayers();
		}
	}

	public void ShowGlove(bool show)
    {
		btn_jumpLeft.Visible = show;
		btn_jumpRight.Visible = show;

        // Hiding is immediate; only showing plays the fade.
        if (show)
        {
			btn_jumpLeft.Fade(0, 0.8f, 0.5f);
			btn_jumpRight.Fade(0, 0.8f, 0.5f);
		}
	}

    public void UpdatePlayerPanels()
    {
        Player gk;
        Player p;

        // Panel 1 always shows the home side's current player and panel 2 the away side's,
        // whichever of them is keeping or shooting.
        if (GkController.current.team.isHomeTeam)
        {
			gk = GkController.current.player;
            p = PlayerController.current.player;
        }
        else
        {
			gk = PlayerController.current.player;
			p = GkController.current.player;
		}

		pnl_player1.FindControl("name").Text = gk.shortName.ToUpper();
		// Bar width is twice kalite, so kalite 80 gives a 160-wide, 5-high bar; only panel 1 has
		// this bar updated.
		pnl_player1.FindControl("bar").Size = new Size(gk.data.kalite * 2, 5);

		pnl_player2.FindControl("name").Text = p.shortName.ToUpper();
    }

    public void UpdateScoreBoard()
    {
        // skor tablosu slot işaretleri
        if (Game.homeTeam.shotCount < 6)
        {
            for (int i = 0; i < Game.homeTeam.players.Count; i++)
            {
                Color c = Trans.MakeColorOne(200, 255);            
                PlayerController pc = Game.homeTeam.players[i];
                if (pc.shot > 0 && pc.goal > 0)
                {
                    c = Color.green;
                }
                else if (pc.shot > 0 && pc.goal < 1)
                {
                    c = Color.red;
                }
                pnl_scoreBoard.FindControl("goals 1").FindControl("g" + i).Color = c;
            }
        }

        if (Game.awayTeam.shotCount < 6)
        {
            for (int i = 0; i < Game.awayTeam.players.Count; i++)
            {
                Color c = Trans.MakeColorOne(200, 255);            
                PlayerController pc = Game.awayTeam.players[i];
                if (pc.shot > 0 && pc.goal > 0)
                {
                    c = Color.green;
                }
                else if (pc.shot > 0 && pc.goal < 1)
                {
                    c = Color.red;
                }
                pnl_scoreBoard.FindControl("goals 2").FindControl("g" + i).Color = c;
            }
        }
        pnl_scoreBoard.FindControl("score").Text = Game.homeTeam.score + " - " + Game.awayTeam.score;
    }

    public void StartTimer(float duration, NotifyEvent callBack)
    {
        _timerTime = duration;
        _timerCallBack = callBack;
        // The parent of the "value" control is made visible, and StopTimer hides pnl_timer again.
        _timerControl = pnl_timer.FindControl("value");
        _timerControl.Parent.Visible = true;
    }

    public void StopTimer()
    {
		_timerTime = -1;	
		pnl_timer.Visible = false;
    }

    void Update()
    {
        if (_timerTime > 0 && !Game.isPause)
        {
            _timerTime -= Time.deltaTime;
            // Shows whole seconds by truncation, e.g. 4.7 left shows "4".
            _timerControl.Text = ((int)_timerTime).ToString();

            // StopTimer runs before the callback so the callback can start a new timer without it
            // being cleared afterwards.
            if (_timerTime < 0)
            {
                StopTimer();
                if (_timerCallBack != null)
                {
                    _timerCallBack();
                }
            }
        }
    }
}
