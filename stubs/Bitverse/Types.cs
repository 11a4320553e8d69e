// Stand-in for the Bitverse GUI library (Bitverse.Unity.Gui): the value types, flags and handler delegates the project uses.
using System;
using UnityEngine;

namespace Bitverse.Unity.Gui
{
    public struct Point
    {
        public float X, Y;
        public Point(float x, float y) { X = x; Y = y; }
        public Point(Vector2 p) { X = p.x; Y = p.y; }
        public Vector2 Position { get { return new Vector2(X, Y); } }
    }

    public struct Size
    {
        public float Width, Height;
        public Size(float width, float height) { Width = width; Height = height; }
    }

    public struct MouseEventArgs
    {
    }

    [Flags]
    public enum AnchorStyles { Top = 1, Left = 2, Right = 4, Horizontal = 8, Vertical = 16, Centerd = 32 }

    public delegate void MouseClickEventHandler(object sender, MouseEventArgs e);
    public delegate void MouseDownEventHandler(object sender, MouseEventArgs e);
    public delegate void MouseUpEventHandler(object sender, MouseEventArgs e);
    public delegate void MouseEnterEventHandler(object sender, Vector2 position);
    public delegate void MouseMoveEventHandler(object sender, Vector2 position);
}
