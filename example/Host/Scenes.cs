/*
 * Builds each scene's object tree in code when the Engine asks for a scene by name. Register
 * installs Build as the Engine's scene builder, and Build dispatches to one constructor per scene.
 * Each constructor creates GameObjects, adds the game's components and assigns their public
 * fields. It also creates the named child controls that the scripts and Driver.Find look up. The
 * helpers Go, C, TB, W and Grid produce the recurring shapes: plain objects, sized controls,
 * captioned buttons, full-screen menu windows and grid layouts. Art and sounds come from Resources
 * by path. Prefabs are built once and kept across scenes in _prefabs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// What Unity's scenes and assets hold for the scripts: the objects of each scene, their public fields bound,
// the controls the scripts look up by name, placeholder art and sounds. No game logic.
public static class Scenes
{
    /// <summary>
    /// Driver.Start calls this right after Engine.Reset and before its first Engine.LoadScene, so
    /// every scene load goes through Build.
    /// </summary>
    public static void Register() { Engine.sceneBuilder = Build; }

    public static void Build(string scene)
    {
        // The "init" scene holds only one object, which carries Init; an unknown scene name is
        // logged as an error and builds nothing.
        if (scene == "init") Go("Init").AddComponent<Init>();
        else if (scene == "menu") Menu();
        else if (scene == "stadium") Stadium();
        else if (scene == "game1") Game1();
        else if (scene == "game2") Game2();
        else Debug.LogError("no scene " + scene);
    }

    // ---- helpers: objects, controls, grids, art

    static GameObject Go(string name, Component parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        // Passing false for worldPositionStays makes the following x, y, z local to the parent;
        // without a parent the object is a scene root.
        if (parent != null) g.transform.SetParent(parent.transform, false);
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static T C<T>(Component parent, string name, string text = null) where T : BitControl
    {
        T c = Go(name, parent).AddComponent<T>();
        // Every control starts at 150 by 30; callers enlarge windows, grids and bars afterwards. A
        // null text leaves Text as it is.
        c.Size = new Size(150, 30);
        if (text != null) c.Text = text;
        return c;
    }

    static BitLabel L(Component p, string name, string text = null) { return C<BitLabel>(p, name, text); }
    static BitGroup B(Component p, string name) { return C<BitGroup>(p, name); }
    /// <summary>
    /// Names are split on commas and trimmed, so "logo,ad, o" makes the labels "logo", "ad" and
    /// "o".
    /// </summary>
    static void Ls(Component p, string names) { foreach (string n in names.Split(',')) L(p, n.Trim()); }

    // a button with a "text" child, as NavBar, MenuItem and Menu_Raundlar read them
    static BitGroup TB(Component p, string name, string text, string extra = null)
    {
        BitGroup b = B(p, name);
        L(b, "text", text);
        // Extra labels sit beside "text", as the round buttons of Menu_Raundlar each get a "line"
        // label.
        if (extra != null) Ls(b, extra);
        return b;
    }

    static T W<T>(string title = null, string info = null) where T : BaseGUIMenu
    {
        // Each menu is a screen-sized BitWindow root named after its menu type, with the menu
        // component on the same GameObject.
        var w = Go(typeof(T).Name).AddComponent<BitWindow>();
        w.Size = new Size(Screen.width, Screen.height);
        T m = w.gameObject.AddComponent<T>();
        m.titleText = title;
        m.infoText = info;
        // Every menu gets "menu_music" here, and most menus in the game scenes set clip back to
        // null right after W returns.
        m.clip = Clip("menu_music");
        return m;
    }

    static void Tabs(Component menu, params string[] captions)
    {
        MenuItem mi = menu.gameObject.AddComponent<MenuItem>();
        mi.buttons = captions;
        // Tabs have captions only, so the icon list is empty rather than null.
        mi.icons = new Texture[0];
    }

    // a grid as GridController finds it; cells: the row template's controls, one per key the menu shows or touches
    static GridController Grid(Component p, string name, string cells, string header = null, string title = null)
    {
        // The parts named with a leading underscore form the grid's fixed layout, and Driver.Print
        // leaves them out when it lists a grid's children. The row template's cells are labels,
        // one for each name in cells.
        BitGroup g = B(p, name);
        g.Size = new Size(480, 360);
        BitGroup h = B(g, "_headerControl");
        C<BitLabel>(h, "_columnText", title);
        if (header != null) Ls(h, header);
        C<BitSprite>(g, "_loadingAnim");
        BitScrollView s = C<BitScrollView>(g, "_scrollControl");
        s.Size = new Size(480, 330);
        B(s, "_rowsGroup");
        BitGroup t = B(g, "_rowTemplate");
        t.Size = new Size(480, 30);
        Ls(t, cells);
        // The GridController is added only after its header, scroll view and row template exist.
        return g.gameObject.AddComponent<GridController>();
    }

    static GridController[] Grids(Component p, string name, int n, string cells, string header = null, string title = null)
    {
        // Names and titles get the numbers 1 to n, so Grids(p, "pot", 4, ..., null, "POT") gives
        // "pot 1" to "pot 4" with the column texts "POT 1" to "POT 4".
        return Enumerable.Range(1, n).Select(i => Grid(p, name + " " + i, cells, header, title == null ? null : title + " " + i)).ToArray();
    }

    /// <summary>
    /// Textures load from "textures/" and clips from "sounds/" under Resources. R places a
    /// Renderer-bearing object at the given local position.
    /// </summary>
    static Texture2D Tex(string name) { return Resources.Load<Texture2D>("textures/" + name); }
    static AudioClip Clip(string name) { return Resources.Load<AudioClip>("sounds/" + name); }
    static Renderer R(Component p, string name, float x = 0, float y = 0, float z = 0) { return Go(name, p, x, y, z).AddComponent<Renderer>(); }

    /// <summary>
    /// These two shared cell lists are prefixed per grid; for example, "num,status,cup," + Standing
    /// gives the standings row thirteen cells.
    /// </summary>
    const string Standing = "logo,ad,o,g,b,m,a,y,av,p", Match = "logo1,ad1,skor,ad2,logo2";

    // ---- scene "menu"

    static void Menu()
    {
        Go("JQ").AddComponent<JQ>();

        var m = W<Menu>();
        // Menu plays nothing through W's clip and gets its own looping AudioSource instead.
        m.clip = null;
        m.gameObject.AddComponent<AudioSource>().loop = true;
        // Six textures per side: "stars_l_0" to "stars_l_5" and "stars_r_0" to "stars_r_5".
        m.starsL = Enumerable.Range(0, 6).Select(i => (Texture)Tex("stars_l_" + i)).ToArray();
        m.starsR = Enumerable.Range(0, 6).Select(i => (Texture)Tex("stars_r_" + i)).ToArray();
        m.pnl_main = B(m, "pnl_main");
        m.pnl_title = B(m, "pnl_title");
        m.lbl_title = L(m.pnl_title, "lbl_title");
        m.pnl_buttons = C<BitControl>(m, "pnl_buttons");   // not a BitGroup: Menu.ClearButtons destroys the groups below it
        BitGroup buttons = B(m.pnl_buttons, "buttons");
        buttons.Size = new Size(Screen.width, 50);
        BitGroup btn = TB(buttons, "_btn", "");
        C<BitSprite>(btn, "icon");
        // The "_btn" template, with its "text" and "icon", is hidden.
        btn.Visible = false;
        B(buttons, "_line").Size = new Size(150, 4);
        m.pnl_settings = B(m, "pnl_settings");
        m.btn_sound = B(m.pnl_settings, "btn_sound");
        C<BitSprite>(m.btn_sound, "icon").Image = Tex("icon_sound");
        m.btn_settings = B(m.pnl_settings, "btn_settings");

        var nav = W<NavBar>();
        BitGroup title = B(nav, "title");
        nav.title_icon = C<BitSprite>(title, "title_icon");
        nav.title_text = L(title, "title_text");
        nav.btn_back = TB(nav, "btn_back", "BACK");
        nav.btn_next = TB(nav, "btn_next", "NEXT");

        var dlg = W<DialogBox>();
        dlg.label = B(dlg, "label");
        L(dlg.label, "text");
        dlg.pnl_msg = B(dlg, "pnl_msg");
        L(dlg.pnl_msg, "msg");
        dlg.btn_close = TB(dlg.pnl_msg, "btn_close", "CLOSE");

        var ana = W<Menu_Ana>();
        // Both flags are set together on Menu_Ana.
        ana.showPanel = ana.showSettings = true;
        ana.btn_yeni = TB(ana, "btn_yeni", "NEW");
        ana.btn_yukle = TB(ana, "btn_yukle", "LOAD");
        ana.btn_hizliMac = TB(ana, "btn_hizliMac", "QUICK MATCH");
        ana.btn_ayarlar = TB(ana, "btn_ayarlar", "SETTINGS");

        var set = W<Menu_Ayarlar>("settings", "settings");
        L(set, "lbl_level", "DIFFICULTY");
        set.btn_b1 = TB(set, "btn_b1", "<");
        set.set1_value = C<BitSprite>(set, "set1_value");
        set.btn_n1 = TB(set, "btn_n1", ">");
        L(set, "lbl_graphics", "GRAPHICS");
        set.btn_b2 = TB(set, "btn_b2", "<");
        set.set2_value = L(set, "set2_value");
        set.btn_n2 = TB(set, "btn_n2", ">");
        set.img_easy = Tex("level_easy");
        set.img_hard = Tex("level_hard");

        var yeni = W<Menu_YeniOrg>("new career", "choose an organisation");
        Tabs(yeni, "clubs", "national teams");
        BitGroup orgs1 = B(yeni, "orgs 1"), orgs2 = B(yeni, "orgs 2");
        foreach (string k in new[] { "SL", "CL" }) B(orgs1, k);      // the organisations' kisa_ad (Resources/data/orgs.txt)
        foreach (string k in new[] { "RU18", "EU16", "CA16" }) B(orgs2, k);
        // Only "orgs 1" is shown at first; Driver.Find still reaches "orgs 2" by name, but Click
        // refuses it while it is hidden.
        orgs2.Visible = false;

        var yukle = W<Menu_YukleOrg>("load career", "choose a saved career");
        Tabs(yukle, "clubs", "national teams");
        yukle.btn_new = TB(yukle, "btn_new", "NEW CAREER");
        yukle.grid = Grid(yukle, "grid", "o_logo,o_ad,t_logo,t_ad,durum");

        var hizli = W<Menu_HizliMac>("quick match", "choose your team and the rival");
        Tabs(hizli, "clubs", "national teams");
        hizli.grid1 = Grid(hizli, "grid1", "logo,ad,ulke");
        hizli.btn_b1 = TB(hizli, "btn_b1", "<");
        hizli.btn_n1 = TB(hizli, "btn_n1", ">");
        hizli.grid2 = Grid(hizli, "grid2", "logo,ad,ulke");
        hizli.btn_b2 = TB(hizli, "btn_b2", "<");
        hizli.btn_n2 = TB(hizli, "btn_n2", ">");

        var ligB = W<Menu_LigBaslat>("new league", "choose your club");
        ligB.grid1 = Grid(ligB, "grid1", "logo,ad,guc");
        ligB.grid2 = Grid(ligB, "grid2", "logo,ad,guc");

        var lig = W<Menu_Lig>("league");
        Tabs(lig, "standings", "squad");

        var pd = W<Menu_PuanDurumu>();
        pd.btn_up = TB(pd, "btn_up", "TOP");
        pd.btn_down = TB(pd, "btn_down", "BOTTOM");
        // Both standings grids use the same cells: num, status, cup, then the Standing list.
        pd.grid_standing1 = Grid(pd, "grid_standing1", "num,status,cup," + Standing);
        pd.grid_standing2 = Grid(pd, "grid_standing2", "num,status,cup," + Standing);
        BitGroup fix = B(pd, "panel fixture");
        pd.btn_allFixture = TB(fix, "btn_allFixture", "ALL MATCHES");
        pd.btn_teamFixture = TB(fix, "btn_teamFixture", "TEAM MATCHES");
        TB(fix, "btn back", "<");
        TB(fix, "btn next", ">");
        pd.grid_allFixture = Grid(fix, "grid_allFixture", "block," + Match);
        pd.grid_teamFixture = Grid(fix, "grid_teamFixture", "block,hafta," + Match);
        pd.iconUp = Tex("icon_up");
        pd.iconDown = Tex("icon_down");
        pd.iconFix = Tex("icon_fix");

        var oy = W<Menu_Oyuncular>();
        C<BitSprite>(oy, "takim_logo");
        L(oy, "takim_ad");
        TB(oy, "btn_list1", "RESERVES");
        string cells = "num,block,poz,foto,ad,guc,mac,sut,gol,icon_gol,kurtaris,select";
        oy.grid1 = Grid(oy, "grid1", cells);
        oy.grid2 = Grid(oy, "grid2", cells);
        TB(oy, "btn_list2", "FIRST 11");
        oy.gridPlayers = Grid(oy, "gridPlayers", "num,block,poz,foto,ad,guc,select");
        oy.moveIcon = C<BitSprite>(oy, "moveIcon");

        var hm = W<Menu_HaftaMaclar>("week matches");
        hm.grid = Grid(hm, "grid", Match);
        var hs = W<Menu_HaftaSonuc>("week results");
        hs.grid = Grid(hs, "grid", Match);

        var tb = W<Menu_TurnuvaBaslat>("new tournament", "choose your team");
        tb.pnlTeams = B(tb, "pnlTeams");
        // Four pot grids ("pot 1" to "pot 4") in pnlTeams and eight draw grids ("draw 1" to "draw
        // 8") in pnlGroups.
        tb.gridTeams = Grids(tb.pnlTeams, "pot", 4, "logo,ad,ulke,guc", null, "POT");
        tb.pnlGroups = B(tb, "pnlGroups");
        tb.gridGroups = Grids(tb.pnlGroups, "draw", 8, "logo,ad,ulke");

        var tur = W<Menu_Turnuva>("tournament");
        Tabs(tur, "groups", "rounds", "squad");

        var gr = W<Menu_Gruplar>();
        BitGroup p0 = B(gr, "panel group"), p1 = B(gr, "panel groups"), p2 = B(gr, "panel matches");
        // The panels array holds the three panels in the order group, groups, matches.
        gr.panels = new BitControl[] { p0, p1, p2 };
        TB(p0, "btn back group", "<");
        TB(p0, "btn next group", ">");
        gr.grid_standing = Grid(p0, "grid_standing", "status," + Standing);
        // Six week grids, "week 1" to "week 6", each with one "status" header label and a column
        // text from "WEEK 1" to "WEEK 6".
        gr.grid_weeks = Grids(p0, "week", 6, Match, "status", "WEEK");
        gr.grid_groups = Grids(p1, "group", 8, "status," + Standing);
        TB(p2, "title week", "");
        TB(p2, "btn back week", "<");
        TB(p2, "btn next week", ">");
        gr.grid_matches = Grids(p2, "matches", 8, Match, "status");
        TB(gr, "btn all groups", "ALL GROUPS");
        TB(gr, "btn all matches", "ALL MATCHES");

        var ra = W<Menu_Raundlar>();
        // The four round buttons go into the array in bracket order, from the round of 16 to the
        // final, each with a "line" label beside its caption.
        ra.buttons = new BitControl[] { TB(ra, "btn round16", "ROUND OF 16", "line"), TB(ra, "btn quarter", "QUARTER FINALS", "line"),
                                        TB(ra, "btn semi", "SEMI FINALS", "line"), TB(ra, "btn final", "FINAL", "line") };
        ra.finalMatch = B(ra, "finalMatch");
        Ls(ra.finalMatch, Match);
        ra.matches1 = Grid(ra, "matches1", Match, "status");
        ra.matches2 = Grid(ra, "matches2", Match, "status");
        L(ra, "eleminated", "ELIMINATED");

        var ss = W<Menu_SezonSonu>("champion");
        C<BitSprite>(ss, "cup").Image = Tex("cup");
        Ls(ss, "org_logo,org_flag,org_ad,takim_logo,takim_ad");
        // The stars are named "star 1" to "star 3" and all share the "star" texture; the glares
        // follow the same pattern with "glare".
        ss.stars = Enumerable.Range(1, 3).Select(i => (BitControl)C<BitSprite>(ss, "star " + i)).ToList();
        ss.stars.ForEach(c => c.Image = Tex("star"));
        ss.glares = Enumerable.Range(1, 3).Select(i => (BitControl)C<BitSprite>(ss, "glare " + i)).ToList();
        ss.glares.ForEach(c => c.Image = Tex("glare"));

        var mb = W<Menu_MacBaslat>();
        BitGroup match = B(mb, "match");
        Ls(match, "logo1,ad1,guc1,logo2,ad2,guc2");
        mb.model1 = C<BitModelViewer>(mb, "model1");
        // Each model viewer carries its own Camera on the same GameObject.
        mb.model1.gameObject.AddComponent<Camera>();
        mb.model2 = C<BitModelViewer>(mb, "model2");
        mb.model2.gameObject.AddComponent<Camera>();
        // PlayerModel and PlayerAC return the cached player prefab and a fresh controller; the
        // game scene reuses the same calls.
        mb.playerObj = PlayerModel();
        mb.pAC = PlayerAC();
    }

    // ---- the player model (a prefab) and its animator controllers

    // the model's bones in its bind pose (a T-pose: an unanimated model stands so), facing +z
    static readonly string[] Bones = { "Bip01 Pelvis:0,0.95,0", "Bip01 Spine:0,1.2,0", "Bip01 Head:0,1.7,0",
        "Bip01 L UpperArm:-0.2,1.45,0", "Bip01 L Forearm:-0.5,1.45,0", "Bip01 L Hand:-0.8,1.45,0",
        "Bip01 R UpperArm:0.2,1.45,0", "Bip01 R Forearm:0.5,1.45,0", "Bip01 R Hand:0.8,1.45,0",
        "Bip01 L Thigh:-0.12,0.75,0", "Bip01 L Calf:-0.12,0.4,0", "Bip01 L Foot:-0.12,0.08,0.05",
        "Bip01 R Thigh:0.12,0.75,0", "Bip01 R Calf:0.12,0.4,0", "Bip01 R Foot:0.12,0.08,0.05" };

    // assets outlive scenes, as Unity's do: each prefab is made once
    static Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();

    static GameObject Prefab(string name, System.Action<GameObject> make)
    {
        GameObject g;
        // A cached entry is reused unless it compares equal to null, as a destroyed Unity object
        // does; in that case it is built again.
        if (_prefabs.TryGetValue(name, out g) && g != null) return g;
        make(g = Go(name));
        // make runs before MakePrefab, so the prefab already holds all its children when it is
        // marked.
        Engine.MakePrefab(g);
        return _prefabs[name] = g;
    }

    static GameObject PlayerModel() { return Prefab("player", g =>
    {
        g.AddComponent<Animator>();
        // BasePlayerController.Setup colours the materials by name: uniform, skin, head, hair
        foreach (string part in new[] { "uniform", "skin", "head", "hair" }) R(g.transform, part).material.name = part;
        foreach (string b in Bones)
        {
            // Each entry is "name:x,y,z": "Bip01 Head:0,1.7,0" becomes a child "Bip01 Head" at
            // local position (0, 1.7, 0).
            float[] v = b.Split(':')[1].Split(',').Select(s => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            Go(b.Split(':')[0], g.transform, v[0], v[1], v[2]);
        }
    }); }

    // run-up states move the shooter to the ball and past it (root motion, m/s for the clip's 1 s)
    static RuntimeAnimatorController PlayerAC()
    {
        var ac = new RuntimeAnimatorController { name = "player" };
        // Each of the four run-up states is given 4, which moves the shooter 4 m over the 1 s
        // clip.
        foreach (string s in new[] { "run_shot_1_L", "run_shot_2_L", "run_shot_1_R", "run_shot_2_R" }) ac.rootMotion[s] = 4f;
        return ac;
    }

    // dive states carry the keeper sideways ("sol" to his left, "sag" to his right; root motion, m/s for the clip's 1 s)
    static RuntimeAnimatorController GkAC()
    {
        var ac = new RuntimeAnimatorController { name = "goalkeeper" };
        var dives = new Dictionary<string, float> { { "k_ziplama_@_3_1", 2 }, { "k_ziplama_@_3_2", 2 }, { "k_ziplama_@_3_3", 2 },
            { "k_top_cel_@_hav", 1.5f }, { "k_top_cel_@_hav_2", 1 }, { "k_plonjon_@", 1 }, { "k_top_al_@_yer", 1 } };
        foreach (var d in dives)
        {
            // "@" is replaced twice: "k_plonjon_@" gives "k_plonjon_sol" at -1 and "k_plonjon_sag"
            // at 1. The seven keys therefore give fourteen entries, and the left dives are the
            // negative ones.
            ac.rootMotionRight[d.Key.Replace("@", "sol")] = -d.Value;
            ac.rootMotionRight[d.Key.Replace("@", "sag")] = d.Value;
        }
        return ac;
    }

    // ---- scene "stadium": the pitch, the goal, the zones, the robot camera, the crowd

    static void Stadium()
    {
        var st = Go("Stadium").AddComponent<StadiumController>();
        // Points sits on the stadium object itself.
        st.gameObject.AddComponent<Points>();
        st.terrain = Go("Terrain").AddComponent<Terrain>();
        // The terrain gets two splat prototypes.
        st.terrain.terrainData.splatPrototypes = new[] { new SplatPrototype(), new SplatPrototype() };
        // The nets sit at x 56 and 57, beside and behind the goal.
        st.goalNets = new[] { R(st, "net left", 56, 1.2f, -3.75f), R(st, "net back", 57, 1.2f, 0), R(st, "net right", 56, 1.2f, 3.75f) };
        // For i from 1 to 4, z = -12 + 6i places "panel01" to "panel04" at z -6, 0, 6 and 12.
        for (int i = 1; i <= 4; i++) R(st, "panel0" + i, 60, 0.5f, -12 + 6 * i);

        // Area's zones on the ground (x, z): goal line x = 55, posts z = -3.75 and 3.75
        Transform area = Go("Area").AddComponent<Area>().transform;
        // Arguments are x, z pairs, one per corner: the goal zone runs from the line at x 55 to x
        // 57.5 between the posts.
        Zone(area, "goal", 55, -3.75f, 57.5f, -3.75f, 57.5f, 3.75f, 55, 3.75f);
        Zone(area, "game", 0, -36, 55, -36, 55, 36, 0, 36);
        Zone(area, "cam", 20, -30, 57.5f, -30, 57.5f, 30, 20, 30);
        // The three goal zones split z at -0.9 and 0.9 across a strip from -6 to 6, which is wider
        // than the posts.
        Zone(area, "goalLeft", 52, -6, 57, -6, 57, -0.9f, 52, -0.9f);
        Zone(area, "goalMiddle", 52, -0.9f, 57, -0.9f, 57, 0.9f, 52, 0.9f);
        Zone(area, "goalRight", 52, 0.9f, 57, 0.9f, 57, 6, 52, 6);

        var rc = Go("RobotCam", null, 58, 0, -8).AddComponent<RobotCam>();
        rc.gameObject.AddComponent<Animation>();
        // The robot camera stands at (58, 0, -8), and its eye is 2.5 up.
        rc.eye = Go("eye", rc, 0, 2.5f, 0).transform;

        // stands along the pitch (x) and behind the goal (z)
        GameObject fan = Prefab("fan", g => R(g.transform, "body"));
        // Each stand places 12 fans 3 apart; the side stands run along x, and the stand behind the
        // goal runs along z.
        foreach (var (name, x, z, dir) in new[] { ("crowd left", 30f, -40f, CrowdDirection.x), ("crowd right", 30f, 40f, CrowdDirection.x), ("crowd goal", 64f, -20f, CrowdDirection.z) })
        {
            Crowd c = Go(name, null, x, 0, z).AddComponent<Crowd>();
            c.direction = dir;
            c.objs = new[] { fan };
            c.count = 12;
            c.space = 3;
        }
    }

    static void Zone(Transform area, string name, params float[] xz)
    {
        RealTimeZone z = Go(name, area).AddComponent<RealTimeZone>();
        // Zones are invisible, and each x, z pair becomes one "point" child on the ground; the
        // goal zone has four.
        z.visible = false;
        for (int i = 0; i < xz.Length; i += 2) R(z, "point", xz[i], 0, xz[i + 1]);
    }

    // ---- scenes "game1" (a match) and "game2" (free-kick practice)

    static T Controller<T>() where T : GameController
    {
        T gc = Go("GameController").AddComponent<T>();
        // The main camera starts at (40, 2, 0).
        Camera cam = Go("Main Camera", null, 40, 2, 0).AddComponent<Camera>();
        gc.cam = cam.gameObject.AddComponent<CameraController>();
        // the camera's places: behind the penalty spot (1-3, the player shoots), behind the goal (4-6, the player keeps goal)
        gc.cam.points = Go("camera points").transform;
        // These are x, y pairs: "point (1)" sits at (33, 2.6), and "point (4)" at (63, 3).
        float[] p = { 33, 2.6f, 37, 2.2f, 42, 1.8f, 63, 3, 61, 2.6f, 59, 2.2f };
        for (int i = 0; i < 6; i++) Go("point (" + (i + 1) + ")", gc.cam.points, p[2 * i], p[2 * i + 1], 0);
        gc.ballPointer = R(null, "ballPointer");
        gc.fpsText = Go("fps").AddComponent<Text>();
        // The fps text exists for the controller to fill, but starts disabled.
        gc.fpsText.enabled = false;
        gc.clipMain = Clip("crowd");
        gc.clipEnd = Clip("whistle_end");
        return gc;
    }

    static GameObject Ball() { return Prefab("ball", g =>
    {
        g.AddComponent<Rigidbody>();
        g.AddComponent<AudioSource>();
        // The ball prefab carries the Rigidbody, the AudioSource and the BallController with its
        // shot clip on one object.
        g.AddComponent<BallController>().clipShot = Clip("ball_shot");
        R(g.transform, "skin");
    }); }

    // the free-kick spots "point (1)" to "point (16)", 21 to 32 m from the goal
    static Transform ShotPoints()
    {
        Transform t = Go("shotPoints").transform;
        // x = 25 + (i % 4) * 3 gives 25, 28, 31 and 34, and z = -12 + (i / 4) * 8 gives -12, -4, 4
        // and 12; i = 5 makes "point (6)" at (28, 0, -4).
        for (int i = 0; i < 16; i++) R(t, "point (" + (i + 1) + ")", 25 + (i % 4) * 3, 0, -12 + (i / 4) * 8);
        return t;
    }

    static void Game1()
    {
        Go("JQ").AddComponent<JQ>();
        var gc = Controller<GameController1>();
        gc.ballObj = Ball();
        gc.shotPoints = ShotPoints();
        gc.clipWhistle = Clip("whistle");
        gc.clipEffectiveShot = Clip("crowd_oh");
        gc.clipGoal = Clip("crowd_goal");

        // ScenePass gets a window like any menu, but no music.
        W<ScenePass>().clip = null;

        var oy = W<Menu_Oyun>();
        oy.clip = null;
        oy.playerObj = PlayerModel();
        oy.gkAC = GkAC();
        oy.pAC = PlayerAC();
        oy.pnl_match = B(oy, "pnl_match");
        Ls(oy.pnl_match, "title,logo1,ad1,logo2,ad2");
        // The scoreboard's children run team1, goals 1, score, goals 2, team2, with five slots g0
        // to g4 in each goals group.
        oy.pnl_scoreBoard = B(oy, "pnl_scoreBoard");
        L(oy.pnl_scoreBoard, "team1");
        oy.pnl_goals1 = B(oy.pnl_scoreBoard, "goals 1");
        L(oy.pnl_scoreBoard, "score");
        oy.pnl_goals2 = B(oy.pnl_scoreBoard, "goals 2");
        L(oy.pnl_scoreBoard, "team2");
        Ls(oy.pnl_goals1, "g0,g1,g2,g3,g4");
        Ls(oy.pnl_goals2, "g0,g1,g2,g3,g4");
        oy.pnl_player1 = B(oy, "pnl_player1");
        Ls(oy.pnl_player1, "logo,name,bar");
        oy.pnl_player2 = B(oy, "pnl_player2");
        Ls(oy.pnl_player2, "logo,name,bar");
        oy.pnl_timer = B(oy, "pnl_timer");
        L(oy.pnl_timer, "value");
        oy.btn_pause = TB(oy, "btn_pause", "II");
        oy.btn_jumpLeft = B(oy, "btn_jumpLeft");
        oy.btn_jumpRight = B(oy, "btn_jumpRight");
        // Menu_Oyun holds the glove and arrow textures as fields.
        oy.img_gloveL = Tex("glove_left");
        oy.img_gloveR = Tex("glove_right");
        oy.img_arrowL = Tex("arrow_left");
        oy.img_arrowR = Tex("arrow_right");

        var om = W<Menu_OyunModu>();
        om.clip = null;
        BitGroup b = B(om, "buttons");
        om.btn_1 = TB(b, "btn_1", "PENALTIES");
        om.btn_2 = TB(b, "btn_2", "FREE KICKS");

        var du = W<Menu_Duraklat>();
        du.clip = null;
        b = B(du, "buttons");
        du.btn_continue = TB(b, "btn_continue", "CONTINUE");
        du.btn_exit = TB(b, "btn_exit", "EXIT");

        var ms = W<Menu_MacSonu>();
        ms.clip = null;
        ms.pnl_score = B(ms, "pnl_score");
        Ls(ms.pnl_score, "logo1,ad1,score,ad2,logo2");
        string cells = "num,block,poz,foto,ad,guc,gol,kurtaris";
        ms.grid1 = Grid(ms, "grid1", cells);
        ms.grid2 = Grid(ms, "grid2", cells);
        ms.btn_next = TB(ms, "btn_next", "NEXT");

        var tu = W<Menu_Tutorial>();
        tu.clip = null;
        L(tu, "info", "SWIPE TO SHOOT");
        C<BitSprite>(tu, "hand").Image = Tex("hand");
        TB(tu, "btn next", "OK");
    }

    static void Game2()
    {
        Go("JQ").AddComponent<JQ>();
        var gc = Controller<GameController2>();
        gc.ballObj = Ball();
        gc.shotPoints = ShotPoints();
        gc.playerObj = PlayerModel();
        gc.gkAC = GkAC();
        gc.pAC = PlayerAC();
        // walls of three, four and five players
        gc.barrageObjs = new[] { 3, 4, 5 }.Select(n => Prefab("barrage " + n, w =>
        {
            // The players are 0.6 apart and centred on x 0 at height 0.9: for n = 4, (i - 1.5) *
            // 0.6 gives -0.9, -0.3, 0.3 and 0.9.
            for (int i = 0; i < n; i++) R(w.transform, "wall player", (i - (n - 1) / 2f) * 0.6f, 0.9f, 0);
        })).ToArray();
    }
}
