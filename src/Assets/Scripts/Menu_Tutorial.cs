/*
 * Tutorial overlay: Show stores a callback and animates a hand control through four fixed points,
 * restarting from the first point until five passes end or the menu is hidden, then fades the hand
 * out; the next button closes the overlay and runs the callback.
 */
using UnityEngine;
using System.Collections.Generic;
using Bitverse.Unity.Gui;

public class Menu_Tutorial : BaseGUIMenu
{
    public static Menu_Tutorial current;
    /// <summary>
    /// _nextPoint is the index in _points of the next move target; _movingCount counts the passes
    /// started so far.
    /// </summary>
    int _nextPoint, _movingCount;
    BitControl _hand;
    NotifyEvent _callBack;
    List<Vector2> _points;

    protected override void OnAwake()
    {
        current = this;
        Close();
    }

    protected override void OnStart()
    {
        _hand = GetControl("hand");
        AddClick(GetControl("btn next"), Next_Click);
    }

    public void Show(NotifyEvent callBack)
    {
        _movingCount = 0;
        _callBack = callBack;

        _points = new List<Vector2>();
        _points.Add(new Vector2(475, 320));
        _points.Add(new Vector2(550, 260));
        _points.Add(new Vector2(600, 170));
        _points.Add(new Vector2(605, 40));

        Show();
        StartMoving();
    }

    void StartMoving()
    {
        if (!control.Visible || _movingCount>4)
        {
            JQ.Fade(_hand, 0, 0.2f);
            return;
        }
        // After the last point, the hand jumps back to the first point and a new pass is counted.
        if (_nextPoint == 0 || _nextPoint >= _points.Count)
        {
            _movingCount++;
            _nextPoint = 1;
            _hand.Location = new Point(_points[0]);
        }

        // When each move finishes, the target advances and StartMoving calls itself, which chains
        // the moves.
        JQ.Move(_hand, _points[_nextPoint], 150, delegate {
            _nextPoint++;
            StartMoving();
        }, false);
    }

    void Next_Click(object sender, MouseEventArgs e)
    {
        Close();
        if (_callBack != null) _callBack();
    }
}
