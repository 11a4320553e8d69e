/*
 * Plays a fade on this control and then runs an optional callback. The first JQ.Fade's completion
 * handler starts a second fade and invokes callBack, so the caller's code runs only after the
 * first fade ends.
 */
using UnityEngine;
using Bitverse.Unity.Gui;

//--------------------------------------------------------------------------------------------------
public class ScenePass : BaseGUIMenu  {
//--------------------------------------------------------------------------------------------------
	public static ScenePass current;

	//--------------------------------------------------------------------------------------------------
	protected override void OnAwake() {
		current = this;
	}

	//--------------------------------------------------------------------------------------------------
	static public void Show(NotifyEvent callBack = null) {
		JQ.Fade(current.control, 0f, 1f, 1f, (BitControl a) => {
			JQ.Fade(current.control, 0f, 1f);
			if (callBack != null)
				callBack();
		});
	}
}
