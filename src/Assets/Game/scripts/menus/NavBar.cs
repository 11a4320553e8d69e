/*
 * Provides one shared navigation bar. Any menu hands it its back and next handlers through Show.
 * Show keeps the menu's OnBackClick and OnNextClick as delegates, and the button click handlers
 * call them. The static methods all act on current, which is set in OnAwake, so they work only
 * after this object's Awake has run.
 */
using UnityEngine;
using Bitverse.Unity.Gui;

//--------------------------------------------------------------------------------------------------
public class NavBar : BaseGUIMenu  {
//--------------------------------------------------------------------------------------------------
	public static NavBar current;
	public BitControl   title_icon;
	public BitControl   title_text;
	public BitControl   btn_back;
	public BitControl   btn_next;
	/// <summary>
	/// Both stay null until Show is first called, so clicks before that do nothing.
	/// </summary>
	NotifyEvent  _backCallBack;
	NotifyEvent  _nextCallBack;
	//--------------------------------------------------------------------------------------------------
	protected override void OnAwake() {
		current    = this;
		Close();

		AddClick(btn_back, Btn_back_Click);
		AddClick(btn_next, Btn_next_Click);
	}	

	//--------------------------------------------------------------------------------------------------
	void Btn_back_Click(object sender, Bitverse.Unity.Gui.MouseEventArgs e) {
		if (_backCallBack != null)
			_backCallBack();
	}
	//--------------------------------------------------------------------------------------------------
	void Btn_next_Click(object sender, Bitverse.Unity.Gui.MouseEventArgs e) {
		if (_nextCallBack != null)
			_nextCallBack();
	}

	//--------------------------------------------------------------------------------------------------
	new static public void  Hide() {
		current.Close();
	}

	//--------------------------------------------------------------------------------------------------
	static public void  Show(BaseGUIMenu menu, NavButton btn, string backBtnName = "back", string nextBtnName = "next") {
		current.Show();
		// Each Show replaces the previous menu's handlers, so the buttons always call the menu
		// shown last.
		current._backCallBack  = menu.OnBackClick;
		current._nextCallBack  = menu.OnNextClick;
		SetButtons(btn, backBtnName, nextBtnName);
		SetTitle(menu.infoText);
	}
	//--------------------------------------------------------------------------------------------------
	static public void  SetButtons(NavButton btn, string backBtnName, string nextBtnName) {
		// The value backNext enables both buttons. Other values enable at most one, and the rest
		// leave both disabled.
		current.btn_back.Enabled  = btn == NavButton.back || btn == NavButton.backNext;
		current.btn_next.Enabled  = btn == NavButton.next || btn == NavButton.backNext;
		current.btn_back.FindControl("text").Text = backBtnName.ToUpper();
		current.btn_next.FindControl("text").Text = nextBtnName.ToUpper();
	}
	//--------------------------------------------------------------------------------------------------
	static public void  SetTitle(string text, Texture icon = null) {
		// A null title is treated as empty, which hides the title's parent below.
		if (text == null)
			text = string.Empty;
		current.title_icon.Image  = icon;
		current.title_text.Text   = text;

		// The width is 50 plus 11 per character. For example, "Teams" has 5 characters, giving 50
		// + 55 = 105.
		current.title_text.Size   = new Size(50+text.Length*11, current.title_text.Size.Height);
		// A blank or whitespace-only title hides its parent container.
		current.title_text.Parent.Visible = text.Trim().Length > 0;
		BilinkTitle();
	}
	//--------------------------------------------------------------------------------------------------
	static public void  BilinkTitle() {
		// Each title change replays this fade.
		JQ.Fade(current.title_text, 0f, 1f, 0.75f);
	}
}
