/*
 * Lets the player choose penalty or free-kick play. Each button sets Game.mode, closes this menu,
 * shows the match HUD and passes Menu_Oyun.current.StartGame to ScenePass.Show. Game.mode must be
 * set before StartGame picks the jump-button images.
 */
using UnityEngine;
using Bitverse.Unity.Gui;

public class Menu_OyunModu : BaseGUIMenu
{
    public static Menu_OyunModu current = null;

    public BitControl btn_1;
    public BitControl btn_2;
    
    protected override void OnAwake()
    {
        current = this;
        Close();
    }
    
    protected override void OnStart()
    {
        AddClick(btn_1, Penalty_Click);
        AddClick(btn_2, FreeKick_Click);
    }

    protected override void OnShow()
    {
        GetControl("buttons").Fade(0, 1, 0.5f);
    }

    void Penalty_Click(object sender, MouseEventArgs e)
    {
        Game.mode = GameMode.penalty;
		Close();
		Menu_Oyun.current.Show();
        ScenePass.Show(Menu_Oyun.current.StartGame);
    }
    
    void FreeKick_Click(object sender, MouseEventArgs e)
    {
        Game.mode = GameMode.freeKick;
		Close();
		Menu_Oyun.current.Show();
        ScenePass.Show(Menu_Oyun.current.StartGame);
	}
}
