/*
 * Runs the pre-match screen. It fills both teams' logos, names and star ratings from Game.match
 * and picks non-clashing uniforms. It spawns an animated player model for each team in its own
 * model viewer, then loads the stadium scene after two seconds. LateUpdate keeps both models'
 * head-look running while the screen is visible.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Bitverse.Unity.Gui;


public class Menu_MacBaslat : BaseGUIMenu
{

    public static Menu_MacBaslat current;
    public GameObject playerObj;
    public BitModelViewer model1;
    public BitModelViewer model2;
    public RuntimeAnimatorController pAC;
    /// <summary>
    /// Set by CreateModelPlayer; LateUpdate waits until both are set.
    /// </summary>
    BasePlayerController _player1;
    BasePlayerController _player2;

    protected override void OnAwake()
    {
        current = this;
        Close();
    }

    protected override void OnStart()
    {

    }

    protected override void OnShow()
    {
        NavBar.Hide();

        control.FindControl("logo1").Image = Game.match.team1.logo;
        control.FindControl("ad1").Text = Game.match.team1.ad;
        control.FindControl("logo2").Image = Game.match.team2.logo;
        control.FindControl("ad2").Text = Game.match.team2.ad;

        control.FindControl("guc1").Image = Menu.GetStarIcon(2, Game.match.team1.guc);
        control.FindControl("guc2").Image = Menu.GetStarIcon(1, Game.match.team2.guc);

        JQ.Fade(control.FindControl("match"), 0, 1, 0.5f);

        SelectUniforms();

        CreateModelPlayer(Game.match.team1);
        CreateModelPlayer(Game.match.team2);

        // Invoke looks the method up by name, so renaming DoStartGame breaks the delayed start
        // without a compile error.
        Invoke("DoStartGame", 2);

    }

    void SelectUniforms()
    {
        DataTeam team1 = Game.match.team1;
        DataTeam team2 = Game.match.team2;

        // Both teams default to uniform 1. Team2 switches to uniform 2 only when both the texture
        // name and the colour match team1's.
        team1.activeUniform = 1;
        team2.activeUniform = 1;

        if (team1.uniform1Texture.name == team2.uniform1Texture.name && team1.forma1_renk == team2.forma1_renk)
        {
            team1.activeUniform = 1;
            team2.activeUniform = 2;
        }
    }

    void CreateModelPlayer(DataTeam team)
    {
        List<Player> players;
        // Compares references: only the exact User.team object gets the user's ace players, and
        // every other team gets the rival's.
        if (team == User.team)
            players = User.GetAcePlayers();
        else
            players = Rival.GetAcePlayers();

        GameObject obj = GameObject.Instantiate(playerObj);
        BasePlayerController player = obj.AddComponent<BasePlayerController>();

        player.Initialize();
        // The ace list must be long enough for the index Geom.Randomize(1, 6) returns.
        player.Setup(new Team(team), players[Geom.Randomize(1, 6)], pAC);

        player.mAnimator.enabled = true;

        player.PlayAnim("m_start");

        // Team1 stands at x = -2 turned 150 degrees, and team2 at x = 2 turned -150 degrees. Each
        // looks at a point half a unit above its own viewer.
        if (team == Game.match.team1)
        {
            _player1 = player;
            model1.target = player.gameObject;
            model1.GetComponent<Camera>().farClipPlane = 10;
            player.position2d = new Vector2(-2, 0);
            player.transform.eulerAngles = new Vector3(0, 150, 0);
            player.SetLookTarget(model1.transform.position + Vector3.up * 0.5f);

        }
        else
        {
            _player2 = player;
            model2.target = player.gameObject;
            model2.GetComponent<Camera>().farClipPlane = 10;
            player.position2d = new Vector2(2, 0);
            player.transform.eulerAngles = new Vector3(0, -150, 0);
            player.SetLookTarget(model2.transform.position + Vector3.up * 0.5f);
        }

    }

    void LateUpdate()
    {
        if (control.Visible && _player1 != null && _player2 != null)
        {
            _player1.HeadLookLoop();
            _player2.HeadLookLoop();
        }
    }

    void DoStartGame()
    {
        Menu.StopMusic();
        // The scene name and weather are set on Game before the stadium scene loads.
        Game.scene = "game1";
        Game.weather = Weather.clear;

        SceneManager.LoadScene("stadium");
    }

}
