/*
 * Builds a row of tab buttons for a page by cloning the hidden `_btn` template under the host
 * menu, and tracks which tab is selected. A click goes to the page's `OnMenuClick` with the tab
 * index, and only if that returns true is the highlight and underline moved.
 */
using UnityEngine;

using Bitverse.Unity.Gui;

public class MenuItem : MonoBehaviour
{
		public int showMenu = 0;
		public Texture[] icons;
		public string[] buttons;
		private BitControl _lastBtn;

		public void LoadButtons ()
		{
				this.showMenu = 0;

				BitControl _btn = Menu.current.GetControl ("_btn");

				// `x` is half of one equal share of the parent width. The first centre sits at `x`
				// and each next centre is 1.5·x further on, so a width of 600 with 3 buttons gives
				// centres at 100, 250 and 400.
				float x = (_btn.Parent.Size.Width / this.buttons.Length) / 2f;
				float x2 = x;
				for (int i=0; i<this.buttons.Length; i++) {
						BitControl btn = GameObject.Instantiate (_btn.gameObject).GetComponent<BitControl> ();
						btn.ID = System.Guid.NewGuid ();
						// The index stored here is what `Btn_Click` passes to `OnMenuClick`.
						btn.Data = i;
						btn.name = "btn" + i;
						btn.Visible = true;
						btn.Parent = _btn.Parent;

						btn.FindControl ("text").Text = this.buttons [i].ToUpper ();
						btn.Location = new Bitverse.Unity.Gui.Point (x2 - btn.Size.Width / 2f, 0);

						x2 += x * 1.5f;

						// When `icons` is shorter than `buttons`, the exception is swallowed and
						// the button keeps the template's image.
						try {
								btn.FindControl ("icon").Image = this.icons [i];
						} catch {
						}

						if (btn.FindControl ("icon").Image != null)
								btn.FindControl ("text").Size = new Size (_btn.Size.Width + btn.FindControl ("icon").Size.Width, _btn.Size.Height);


						btn.MouseClick += Btn_Click;
				}
		}



		public void ClickButton (int id)
		{
				MouseEventArgs arg = default(MouseEventArgs);

				Btn_Click (Menu.current.pnl_buttons.FindControl ("btn" + id), arg);
		}


		private void Btn_Click (object sender, MouseEventArgs e)
		{
				BitControl btn = sender as BitControl;
				// Clicking the selected tab again does nothing.
				if (btn == _lastBtn)
						return;

				bool result = this.GetComponent<BaseGUIMenu> ().OnMenuClick ((int)btn.Data);

				// The page can refuse the switch, in which case the highlight stays where it was.
				if (!result)
						return;



				if (_lastBtn != null) {
						_lastBtn.FindControl ("icon").Color = Trans.MakeColor (200, 200, 200, 255);
						_lastBtn.FindControl ("text").Color = Trans.MakeColor (225, 225, 225, 255);
				}


				BitControl line = Menu.current.GetControl ("_line");
				// The underline slides to the new button's x at speed 500, slowing near the end by
				// the default `Move` setting.
				JQ.Move (line, new Vector2 (btn.Location.Position.x, line.Location.Position.y), 500f);

				_lastBtn = btn;
				_lastBtn.FindControl ("icon").Color = Color.white;
				_lastBtn.FindControl ("text").Color = line.Color;
		}
}
