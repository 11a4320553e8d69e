/*
 * Pause menu that starts closed. Exit reloads the "menu" scene, and Continue closes this menu,
 * clears Game.isPause and shows the game menu again.
 */
using UnityEngine;

using Bitverse.Unity.Gui;

public class Menu_Duraklat : BaseGUIMenu
{
    public static Menu_Duraklat current;

    public BitControl btn_exit;
    public BitControl btn_continue;



    protected override void OnAwake()
    {
        current = this;
        this.Close();
    }

    protected override void OnStart()
    {
        this.AddClick(btn_exit, Exit_Click);
        this.AddClick(btn_continue, Continue_Click);
    }





    protected override void OnShow()
    {
        JQ.Fade(GetControl("buttons"), 0f, 1f, 0.5f);
    }

    private void Exit_Click(object sender, MouseEventArgs e)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("menu");
    }

    private void Continue_Click(object sender, MouseEventArgs e)
    {
        // Unpauses only after closing itself, so Menu_Oyun is shown with the game already running.
        this.Close();
        Game.isPause = false;

        Menu_Oyun.current.Show();
    }
}
