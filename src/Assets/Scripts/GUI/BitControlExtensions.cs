/*
 * Extension methods that let a BitControl call JQ's fade and scale helpers directly, such as
 * control.Fade(0, 1, speed). Each passes its arguments through unchanged.
 */
using UnityEngine;
using Bitverse.Unity.Gui;

public static class BitControlExtensions
{
    public static void Fade(this BitControl control, float startOpacity, float endOpacity, float speed, JQEvent callBack = null)
    {
        JQ.Fade(control, startOpacity, endOpacity, speed, callBack);
    }

    public static void Fade(this BitControl control, float endOpacity, float speed, JQEvent callBack = null)
    {
        JQ.Fade(control, endOpacity, speed, callBack);
    }

    public static void SetScale(this BitControl control, float value)
    {
        JQ.SetScale(control, value);
    }
}
