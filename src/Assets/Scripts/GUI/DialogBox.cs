/*
 * A single shared dialog with two modes. One is a text label that fades in, closes itself after a
 * delay and then runs a callback. The other is a message panel that stays open until its close
 * button is clicked. OnAwake stores the instance in current and hides it, so it must run before
 * either static method is called.
 */
using UnityEngine;
using Bitverse.Unity.Gui;

public class DialogBox : BaseGUIMenu
{
    public static DialogBox current;

    public BitControl btn_close;
    public BitControl label;
    public BitControl pnl_msg;

    protected override void OnAwake()
    {
        current = this;
        Close();
    }

    protected override void OnStart()
    {
        btn_close.MouseClick += (a, b) =>
        {
            Close();
        };
    }

    public static void Show(string text, float opacity, float time, NotifyEvent callback)
    {
        current.pnl_msg.Visible = false;
        current.label.Visible = true;
        current.label.FindControl("text").Text = text;
        // Fades the root from 0 to the given opacity over 0.8. Only after that does it make the
        // label fully opaque and start the close timer.
        JQ.Fade(current.control, 0f, opacity, 0.8f, delegate(BitControl a)
        {
            JQ.SetOpacity(current.label, 1f, true);
            JQ.Trigger(time, delegate(BitControl b)
            {
                current.Close();
                if (callback != null)
                    callback();
            }, null);
        });
    }

    public static void ShowMsg(string text)
    {
        current.Show();
        current.pnl_msg.Visible = true;
        current.label.Visible = false;
        current.pnl_msg.FindControl("msg").Text = text;
        // Message mode sets the opacity directly at 0.8 without a fade.
        JQ.SetOpacity(current.control, 0.8f, false);
    }
}
