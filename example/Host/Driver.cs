using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

// Runs the game as Unity would: frames at a fixed step, the mouse, keys and touches, what the screen shows.
public static class Driver
{
    public static float step = 1 / 30f;
    public static bool phone;

    public static void Start(bool practice = false, bool phone = false, string dataPath = null)
    {
        Driver.phone = phone;
        Engine.Reset();
        Application.isMobilePlatform = phone;
        if (dataPath != null) Application.persistentDataPath = dataPath;
        Scenes.Register();
        // the practice scene "game2" stands in the stadium as a match does; Init's Game.Initialize does not run before it
        if (practice) { Game.scene = "game2"; Game.Initialize(); }
        Engine.LoadScene(practice ? "stadium" : "init");
        Run(1.5f);
    }

    public static void Run(float seconds)
    {
        for (float t = 0; t < seconds - step / 2; t += step) Engine.Step(step);
    }

    // A control by name, or by a path of names ("grid1/row 3/ad"); "row N" is a grid's Nth row.
    // Shown controls come first; a hidden one is returned only when no shown one has that name.
    public static BitControl Find(string path)
    {
        BitControl cur = null;
        foreach (string seg in path.Split('/'))
            if ((cur = FindIn(cur, seg.Trim())) == null) return null;
        return cur;
    }

    static BitControl FindIn(BitControl scope, string name)
    {
        GridController grid = scope == null ? null : scope.GetComponent<GridController>();
        if (grid != null && name.StartsWith("row") && int.TryParse(name.Substring(3), out int n))
            return n >= 0 && n < grid.rows.Count ? grid.rows[n].control : null;
        List<BitControl> all = scope == null ? Controls() : Below(scope);
        return all.FirstOrDefault(c => c.name == name && Shown(c)) ?? all.FirstOrDefault(c => c.name == name);
    }

    static List<BitControl> Controls()
    {
        var list = new List<BitControl>();
        foreach (GameObject r in Engine.roots)
        {
            BitControl c = r.GetComponent<BitControl>();
            if (c != null) { list.Add(c); list.AddRange(Below(c)); }
        }
        return list;
    }

    static List<BitControl> Below(BitControl c)
    {
        var list = new List<BitControl>();
        foreach (Transform t in c.transform)
        {
            BitControl ch = t.GetComponent<BitControl>();
            if (ch != null) { list.Add(ch); list.AddRange(Below(ch)); }
        }
        return list;
    }

    static bool Shown(BitControl c) { return c != null && c.IsShown; }

    static string Reach(string path, out BitControl c)
    {
        c = Find(path);
        if (c == null) return "no control " + path;
        if (!Shown(c)) return "refused: " + path + " is not shown";
        for (BitControl p = c; p != null; p = p.Parent)
            if (!p.Enabled) return "refused: " + path + " is not enabled";
        return null;
    }

    // A mouse click on a control: MouseDown, MouseUp, MouseClick. Answers null, or why it did not happen.
    public static string Click(string path)
    {
        string err = Reach(path, out BitControl c);
        if (err != null) return err;
        Vector2 p = c.AbsolutePosition.center;
        c.Enter(p);
        c.Down();
        c.Up();
        c.Click();
        Run(step);
        return null;
    }

    public static string Enter(string path)
    {
        string err = Reach(path, out BitControl c);
        if (err != null) return err;
        c.Enter(c.AbsolutePosition.center);
        Run(step);
        return null;
    }

    // Press on one control, move over another and release: MouseDown, MouseMove, MouseEnter, MouseUp.
    public static string Drag(string from, string to)
    {
        BitControl a, b = null;
        string err = Reach(from, out a);
        if (err == null) err = Reach(to, out b);
        if (err != null) return err;
        Vector2 q = b.AbsolutePosition.center;
        a.Down();
        Run(step);
        for (BitControl s = a; s != null; s = s.Parent) s.Move(q);
        b.Enter(q);
        Run(step);
        a.Up();
        Run(step);
        return null;
    }

    // A swipe in screen points (origin bottom left, as Input.mousePosition): the mouse button held, or a touch.
    public static void Swipe(float x1, float y1, float x2, float y2, float seconds)
    {
        int n = Math.Max(2, (int)Math.Round(seconds / step));
        for (int i = 0; i <= n; i++)
        {
            var p = new Vector3(x1 + (x2 - x1) * i / n, y1 + (y2 - y1) * i / n, 0);
            if (phone)
            {
                TouchPhase ph = i == 0 ? TouchPhase.Began : TouchPhase.Moved;
                Input.SetTouches(new Touch { position = p, phase = ph });
            }
            else Input.SetMouse(p, true);
            Engine.Step(step);
        }
        if (phone) Input.SetTouches(new Touch { position = new Vector2(x2, y2), phase = TouchPhase.Ended });
        else Input.SetMouse(new Vector3(x2, y2, 0), false);
        Engine.Step(step);
        if (phone) Input.SetTouches();
        Engine.Step(step);
    }

    public static string Key(string name, float seconds = 0)
    {
        if (!Enum.TryParse(name, true, out KeyCode k)) return "no key " + name;
        Input.SetKey(k, true);
        Run(Math.Max(seconds, step));
        Input.SetKey(k, false);
        Run(step);
        return null;
    }

    // The shown controls as an indented tree; a grid's rows one a line; in the stadium where the ball and posts are.
    public static string Print()
    {
        var sb = new StringBuilder();
        foreach (GameObject r in Engine.roots)
        {
            BitControl c = r.GetComponent<BitControl>();
            if (c != null && c.Parent == null && Shown(c)) Print(sb, c, 0);
        }
        var sounds = Engine.roots.SelectMany(g => g.GetComponentsInChildren<AudioSource>()).Where(a => a.isPlaying && a.clip != null);
        sb.AppendLine("sound: " + (sounds.Any() ? string.Join(", ", sounds.Select(a => a.clip.name)) : "off"));
        GameController gc = GameController.current;
        Camera cam = gc == null || gc.cam == null ? null : gc.cam.GetComponent<Camera>();
        if (cam != null && gc.ball != null)
        {
            Func<Vector3, string> s = w => { Vector3 v = cam.WorldToScreenPoint(w); return F(v.x) + " " + F(v.y); };
            Vector2 l = Points.goalLeft, r = Points.goalRight;
            sb.AppendLine("ball: " + s(gc.ball.position) + "   goal centre: " + s(new Vector3(Points.goalCenter.x, 1.2f, Points.goalCenter.y)));
            sb.AppendLine("posts: left " + s(new Vector3(l.x, 0, l.y)) + " to " + s(new Vector3(l.x, 2.35f, l.y)) +
                          "   right " + s(new Vector3(r.x, 0, r.y)) + " to " + s(new Vector3(r.x, 2.35f, r.y)));
        }
        return sb.ToString();
    }

    static void Print(StringBuilder sb, BitControl c, int depth)
    {
        GridController grid = c.GetComponent<GridController>();
        // a button's "text" label is told on the button's line; a group of leaves on one line
        BitControl text = Below(c).FirstOrDefault(x => x.name == "text" && x.Parent == c && Shown(x) && x.transform.childCount == 0);
        List<BitControl> kids = Below(c).Where(x => x.Parent == c && x != text && Shown(x) && (grid == null || x.name[0] != '_')).ToList();
        if (!Tells(c)) return;
        sb.Append(' ', depth * 2).Append(c.name).Append(kids.Count == 0 ? Leaf(c) : Describe(c)).Append(text == null ? "" : Describe(text));
        if (grid == null && kids.Count > 1 && kids.All(k => !Below(k).Any(Shown)))
        {
            sb.AppendLine(":" + string.Concat(kids.Select(k => " " + k.name + Leaf(k))));
            return;
        }
        sb.AppendLine();
        if (grid != null)
        {
            if (!string.IsNullOrEmpty(grid.columnText)) sb.Append(' ', depth * 2 + 2).AppendLine("\"" + grid.columnText + "\"");
            for (int i = 0; i < grid.rows.Count; i++)
                if (Shown(grid.rows[i].control))
                    sb.Append(' ', depth * 2 + 2).Append("row " + i + Describe(grid.rows[i].control) + Tint(grid.rows[i].control) + ":")
                      .AppendLine(string.Concat(Below(grid.rows[i].control).Where(Shown).Select(x => " " + x.name + Leaf(x))));
        }
        foreach (BitControl ch in kids) Print(sb, ch, depth + 1);
    }

    static bool Tells(BitControl c)
    {
        return c.GetComponent<GridController>() != null || Leaf(c) != "" || Below(c).Any(x => x.Parent == c && Shown(x) && Tells(x));
    }

    static string Leaf(BitControl c) { string d = Describe(c); return d == "" ? Tint(c) : d; }

    static string Describe(BitControl c)
    {
        string s = "";
        if (!string.IsNullOrEmpty(c.Text)) s += " \"" + c.Text + "\"";
        if (c.Image != null) s += " [" + c.Image.name + "]";
        if (c is BitGroup && (c as BitGroup).bgImage != null) s += " [" + (c as BitGroup).bgImage.name + "]";
        if (!c.Enabled) s += " (disabled)";
        float a = c.Parent == null ? 1 : c.Parent.Color.a;   // opacity, when it differs from the parent's (JQ fades a group as one)
        if (c.Color.a < 0.99f && Math.Abs(c.Color.a - a) > 0.01f) s += " " + (int)(c.Color.a * 100) + "%";
        return s;
    }

    // a colour: a row's marks the selection and the user's team, a scoreboard slot a goal or a miss
    static string Tint(BitControl c)
    {
        Color k = c.Color;
        return k.r == 1 && k.g == 1 && k.b == 1 ? "" : string.Format(" #{0:x2}{1:x2}{2:x2}", (int)(k.r * 255), (int)(k.g * 255), (int)(k.b * 255));
    }

    static string F(float v) { return Math.Round(v).ToString(CultureInfo.InvariantCulture); }
}
