/*
 * Runs game code against the headless engine: a JQ fade over a control and its child,
 * GridController binding a DataTable into rows, and the Geom and Region geometry helpers. The
 * constructor resets the engine and adds a JQ host object before any test runs. Helpers build
 * named controls, and Run moves time forward in fixed steps so that timed effects can be checked.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildTests
{
    public BuildTests()
    {
        Engine.Reset();
        new GameObject("jq").AddComponent<JQ>();
    }

    /// <summary>
    /// Controls are plain GameObjects linked by transform parent, the same link BitControl.Parent
    /// walks, and their names are what lookups by name match.
    /// </summary>
    static T Control<T>(string name, Component parent) where T : BitControl
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    static void Run(float seconds)
    {
        // Time moves in fixed 0.05 s steps counted in a float, so Run(1f) gives about 20 steps,
        // and rounding in the sum can add one more.
        for (float t = 0; t < seconds; t += 0.05f) Engine.Step(0.05f);
    }

    [Fact]
    public void FadeEndsAtItsValueAndFadeToZeroHides()
    {
        BitGroup panel = Control<BitGroup>("panel", null);
        BitLabel label = Control<BitLabel>("label", panel);
        bool done = false;

        JQ.Fade(panel, 0f, 0.6f, 1f, c => done = true);
        Run(1f);
        Assert.True(done);
        // Alpha reaches 0.6 within three decimals on the panel and on its child label, so the fade
        // also reaches controls below the one it is given.
        Assert.Equal(0.6f, panel.Color.a, 3);
        Assert.Equal(0.6f, label.Color.a, 3);

        JQ.Fade(panel, 0f, 2f);
        Run(0.5f);
        Assert.Equal(0f, panel.Color.a);
        Assert.False(panel.Visible);
    }

    [Fact]
    public void BindTableFillsCellsAndKeepsTheRestInItems()
    {
        BitGroup root = Control<BitGroup>("grid", null);
        Control<BitGroup>("_headerControl", root);
        Control<BitSprite>("_loadingAnim", root);
        BitScrollView scroll = Control<BitScrollView>("_scrollControl", root);
        Control<BitGroup>("_rowsGroup", scroll);
        BitGroup template = Control<BitGroup>("_rowTemplate", root);
        // A height of 20 is the row pitch: the second row is expected at Y 20.
        template.Size = new Size(100, 20);
        Control<BitLabel>("ad", template);
        GridController grid = root.gameObject.AddComponent<GridController>();
        List<string> added = new List<string>();
        grid.NewRowAdded = (s, row) => added.Add(row["ad"].Text);

        DataTable dt = new DataTable();
        foreach (string ad in new[] { "Ankara", "Bursa" })
        {
            Dictionary<string, object> data = dt.NewRow();
            data["ad"] = ad;
            // Ankara gives 6 and Bursa gives 5, which is the value read back from the second row.
            data["id"] = ad.Length;
        }
        grid.BindTable(dt);

        Assert.Equal(new[] { "Ankara", "Bursa" }, added);
        Assert.Equal(2, grid.rows.Count);
        // ad has a cell in the template, so its value goes to the label and is not kept in items;
        // id has no cell and stays in items.
        Assert.Equal(5, grid.rows[1].items["id"]);
        Assert.False(grid.rows[0].items.ContainsKey("ad"));
        Assert.Equal(20, grid.rows[1].control.Location.Y);
    }

    [Fact]
    public void GeomPolygonsMovesRotationsAndTurns()
    {
        Vector2[] square = { new Vector2(0, 0), new Vector2(4, 0), new Vector2(4, 4), new Vector2(0, 4) };
        Assert.True(Geom.PointInPolygon(new Vector2(2, 3), square));
        Assert.False(Geom.PointInPolygon(new Vector2(5, 2), square));

        Vector2 p = Geom.MovePoint(new Vector2(0, 0), new Vector2(10, 0), 3);
        Assert.Equal(3f, p.x, 4);
        Assert.Equal(-2f, Geom.MovePoint(new Vector2(0, 0), new Vector2(10, 0), -2).x, 4);

        // (2,1) turned 90 degrees about (1,1) lands on (1,2), so positive angles turn
        // anticlockwise with y up.
        Vector2 r = Geom.RotatePoint(new Vector2(2, 1), new Vector2(1, 1), 90);
        Assert.Equal(1f, r.x, 4);
        Assert.Equal(2f, r.y, 4);
        Assert.Equal(4f, new Region(new Vector2(0, 0), new Vector2(4, 0), 2).corners[3].x, 4);
        // A width of 2 around the segment gives a half-width of 1, so y 0.9 is inside, while x 5
        // lies past the end at 4.
        Assert.True(new Region(new Vector2(0, 0), new Vector2(4, 0), 2).Contains(new Vector2(3, 0.9f)));
        Assert.False(new Region(new Vector2(0, 0), new Vector2(4, 0), 2).Contains(new Vector2(5, 0)));

        Assert.Equal(Geom.left, Geom.GetTurnDirection(new Vector2(1, 0), new Vector2(0, 1)));
        Assert.Equal(Geom.right, Geom.GetTurnDirection(new Vector2(1, 0), new Vector2(0, -1)));
    }
}
