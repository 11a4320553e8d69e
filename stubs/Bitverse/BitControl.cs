// Stand-in for the Bitverse GUI library (Bitverse.Unity.Gui): a control placed in the Transform hierarchy.
using System;
using UnityEngine;

namespace Bitverse.Unity.Gui
{
    public class BitControl : MonoBehaviour
    {
        static BitControl _hover;

        public bool Visible = true, Enabled = true, playSound, CenterHorizontal, CenterVertical;
        public string Text = "";
        public Texture Image;
        public Color Color = Color.white, enterColor = Color.white;
        public Point Location;
        public Size Size;
        public Guid ID;
        public object Data;
        public AnchorStyles Anchor = AnchorStyles.Top | AnchorStyles.Left;
        public Vector2 Scale = Vector2.one, ScalePivot, RotationPivot;
        public float RotationAngle;

        public event MouseClickEventHandler MouseClick;
        public event MouseDownEventHandler MouseDown;
        public event MouseUpEventHandler MouseUp;
        public event MouseEnterEventHandler MouseEnter;
        public event MouseMoveEventHandler MouseMove;

        public void SetColor(Color color) { Color = color; }

        public BitControl Parent
        {
            get
            {
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    BitControl c = t.GetComponent<BitControl>();
                    if (c != null) return c;
                }
                return null;
            }
            set { transform.parent = value == null ? null : value.transform; }
        }

        public BitControl Stage
        {
            get
            {
                BitControl c = this;
                while (c.Parent != null) c = c.Parent;
                return c;
            }
        }

        public Vector2 ToScreenCoord(Vector2 point)
        {
            return point + AbsolutePosition.position;
        }

        public Rect AbsolutePosition
        {
            get
            {
                BitControl p = Parent;
                Vector2 o = p == null ? Vector2.zero : p.AbsolutePosition.position;
                float x = CenterHorizontal && p != null ? (p.Size.Width - Size.Width) / 2f : Location.X;
                float y = CenterVertical && p != null ? (p.Size.Height - Size.Height) / 2f : Location.Y;
                return new Rect(o.x + x, o.y + y, Size.Width, Size.Height);
            }
            set
            {
                BitControl p = Parent;
                Vector2 o = p == null ? Vector2.zero : p.AbsolutePosition.position;
                Location = new Point(value.x - o.x, value.y - o.y);
                Size = new Size(value.width, value.height);
            }
        }

        public T GetControlInChildren<T>(string name) where T : BitControl
        {
            T found = null;
            Walk(transform, c => c.name == name && (found = c as T) != null);
            return found;
        }

        public BitControl FindControl(string name)
        {
            return GetControlInChildren<BitControl>(name);
        }

        // Depth-first over the controls below t; stops when visit answers true.
        protected static bool Walk(Transform t, Func<BitControl, bool> visit)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                Transform ch = t.GetChild(i);
                if (ch == null) continue;
                BitControl c = ch.GetComponent<BitControl>();
                if (c != null && visit(c)) return true;
                if (Walk(ch, visit)) return true;
            }
            return false;
        }

        public bool IsShown
        {
            get
            {
                for (BitControl c = this; c != null; c = c.Parent)
                    if (!c.Visible) return false;
                return true;
            }
        }

        public bool IsControlHover
        {
            get
            {
                for (BitControl c = _hover; c != null; c = c.Parent)
                    if (c == this) return true;
                return false;
            }
        }

        bool CanRaise
        {
            get
            {
                if (this == null || !IsShown) return false;
                for (BitControl c = this; c != null; c = c.Parent)
                    if (!c.Enabled) return false;
                return true;
            }
        }

        public bool Click()
        {
            if (!CanRaise) return false;
            if (MouseClick != null) MouseClick(this, new MouseEventArgs());
            return true;
        }

        public bool Down()
        {
            if (!CanRaise) return false;
            if (MouseDown != null) MouseDown(this, new MouseEventArgs());
            return true;
        }

        public bool Up()
        {
            if (!CanRaise) return false;
            if (MouseUp != null) MouseUp(this, new MouseEventArgs());
            return true;
        }

        public bool Enter(Vector2 position)
        {
            if (this != null && IsShown) _hover = this;
            if (!CanRaise) return false;
            if (MouseEnter != null) MouseEnter(this, position);
            return true;
        }

        public bool Move(Vector2 position)
        {
            if (!CanRaise) return false;
            if (MouseMove != null) MouseMove(this, position);
            return true;
        }
    }
}
