// The host's frame loop: builds the scene, then reads typed commands (one a line) from standard
// input until quit, end of input or Application.Quit, and prints the screen as text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// PlayerPrefs.FilePath is set before Scene.Build, so any prefs read or written while the scene
    /// activates already use PlayerPrefs.json in the working directory.
    /// </summary>
    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        PlayerPrefs.FilePath = System.IO.Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs.json");
        Scene.Build();
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        string line;
        // QuitRequested is tested before the next read, so a quit raised during one command stops
        // the loop without taking another line.
        while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
        {
            // Blank lines and lines that begin with '#' are skipped without echo; the '#' test
            // uses the untrimmed line, so an indented '#' line runs as a command.
            if (line.Trim() == string.Empty || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            // Only errors logged during this command are printed: with 3 entries before and 5
            // after, Skip(3) prints the last two.
            int errors = Engine.Errors.Count;
            // RemoveEmptyEntries turns "click  ok" into [click, ok]. An exception from the
            // command, such as a missing NAME, is printed and the loop goes on; only quit's false
            // result breaks out.
            try { if (!Command(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries))) break; }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
            foreach (Exception e in Engine.Errors.Skip(errors)) Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
        }
        Engine.Broadcast("OnApplicationQuit");
        return 0;
    }

    /// <summary>
    /// Word i is read as seconds in the invariant culture, so "0.5" parses the same in any locale;
    /// a missing word means 1 second, and a malformed one throws FormatException into Main's catch.
    /// </summary>
    static float Seconds(string[] w, int i) { return w.Length > i ? float.Parse(w[i], System.Globalization.CultureInfo.InvariantCulture) : 1f; }

    /// <summary>Runs one command; false ends the Player.</summary>
    public static bool Command(string[] w)
    {
        switch (w[0])
        {
            case "wait": Engine.Run(Seconds(w, 1)); break;
            case "click":
                // N counts matches from 1 in Walk order: "click ok 2" skips one match and takes
                // the second. With fewer matches FirstOrDefault gives null and the "nothing to
                // click" line prints.
                GameObject target = Clickables().Where(g => g.name == w[1]).Skip(w.Length > 2 ? int.Parse(w[2]) - 1 : 0).FirstOrDefault();
                Console.WriteLine(target != null && Engine.Click(target) ? "clicked " + Path(target) : "nothing to click named " + w[1]);
                Engine.Step();
                break;
            // The words between the command and the last are button names, and the last is the
            // seconds: "touch left up 2" holds left and up for 2 s, while "touch left" fails to
            // parse "left" as seconds.
            case "touch": Touch(w.Skip(1).Take(w.Length - 2).ToArray(), Seconds(w, w.Length - 1)); break;
            case "gui": Engine.PressGui(string.Join(" ", w.Skip(1))); Engine.Step(); break;
            case "pause": Engine.Broadcast("OnApplicationPause", true); break;
            case "resume": Engine.Broadcast("OnApplicationPause", false); break;
            case "show": Console.Write(Show()); break;
            case "map": Console.Write(Map()); break;
            case "quit": return false;
            default: Console.WriteLine("commands: wait S, click NAME [N], touch left|right|up|down... S, gui LABEL, pause, resume, show, map, quit"); break;
        }
        return true;
    }

    /// <summary>Holds the named pad buttons (touches at their world positions) for the given seconds.</summary>
    public static void Touch(string[] buttons, float seconds)
    {
        Dictionary<string, UIButton> pad = new Dictionary<string, UIButton>
        {
            { "left", UIEvent.instance.left }, { "right", UIEvent.instance.right }, { "up", UIEvent.instance.up }, { "down", UIEvent.instance.down }
        };
        // The frame count is seconds over the frame time, rounded: with a 0.02 s frame, 1 s gives
        // 50 steps, and anything under half a frame gives none. A requested quit ends the hold
        // early.
        for (int n = (int)Math.Round(seconds / Engine.FrameTime); n > 0 && !Engine.QuitRequested; n--)
        {
            // The touch list is rebuilt each frame from the buttons' current world positions; an
            // unknown button name throws KeyNotFoundException here.
            Input.touches = buttons.Select(b => new UnityEngine.Touch { position = pad[b].transform.position }).ToArray();
            Engine.Step();
        }
        // Clearing the touches and stepping once more lets the game see the release.
        Input.touches = new UnityEngine.Touch[0];
        Engine.Step();
    }

    static IEnumerable<GameObject> Walk(GameObject go)
    {
        // An inactive object ends its branch, since its descendants are inactive in the hierarchy
        // too. Objects come depth-first, each parent before its children.
        if (go == null || !go.activeInHierarchy) yield break;
        yield return go;
        for (int i = 0; i < go.transform.childCount; i++)
            foreach (GameObject g in Walk(go.transform.GetChild(i).gameObject)) yield return g;
    }

    public static IEnumerable<GameObject> Clickables()
    {
        return Walk(Scene.Root).Where(g => g.GetComponent<Collider>() != null && g.GetComponent<Collider>().enabled && g.layer == 5);
    }

    static string Path(GameObject go)
    {
        string path = go.name;
        // Ancestor names are prefixed until the Main Camera, a root, or the object directly under
        // UI Root is reached, and none of these is included. For UI Root/BattleMap/Main
        // Camera/UI1/left the path is "UI1/left".
        for (Transform t = go.transform.parent; t != null && t.name != "Main Camera" && t.parent != null && t.parent.name != "UI Root"; t = t.parent) path = t.name + "/" + path;
        return path;
    }

    /// <summary>Each active label's text, sprite's name, bar fill and slider value, outside the map.</summary>
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        HashSet<GameObject> clickable = new HashSet<GameObject>(Clickables());
        foreach (GameObject go in Walk(Scene.Root))
        {
            int before = sb.Length;
            // Tile and monster objects are left to Map, except those inside a ShowTips popup; the
            // check includes the object itself.
            if ((go.GetComponentInParentOf<MapItemBox>() || go.GetComponentInParentOf<MonsterOneAI>()) && !go.GetComponentInParentOf<ShowTips>()) continue;
            UILabel label = go.GetComponent<UILabel>();
            if (label != null && label.enabled && label.text != string.Empty) sb.AppendLine(Path(go) + ": " + label.text);
            UISprite sprite = go.GetComponent<UISprite>();
            if (sprite != null && sprite.enabled && sprite.spriteName != string.Empty)
                sb.AppendLine(Path(go) + " [" + sprite.spriteName + "]" + (sprite.fillAmount < 1 ? " fill " + sprite.fillAmount.ToString("0.00") : ""));
            UITexture texture = go.GetComponent<UITexture>();
            if (texture != null && texture.enabled) sb.AppendLine(Path(go) + " <" + (texture.mainTexture != null ? texture.mainTexture.name : "") + ">");
            UISlider slider = go.GetComponent<UISlider>();
            if (slider != null) sb.AppendLine(Path(go) + " = " + slider.value.ToString("0.00"));
            // An object that printed nothing but can be clicked still gets a line, detected by
            // comparing the builder's length.
            if (sb.Length == before && clickable.Contains(go)) sb.AppendLine(Path(go) + " (click)");
        }
        return sb.ToString();
    }

    static bool GetComponentInParentOf<T>(this GameObject go) where T : class
    {
        for (Transform t = go.transform; t != null; t = t.parent) if (t.GetComponent<T>() != null) return true;
        return false;
    }

    /// <summary>The tiles around the hero as text, from what they show.</summary>
    public static string Map()
    {
        BattleMap bm = BattleMap.instance;
        if (bm == null || bm.mapItemArray == null) return "no map\n";
        Vector3 h = bm.heroScript.transform.localPosition;
        // Positions are local to the map and become tile coordinates through BattleMap's
        // conversions; monsters are gathered the same way into a set.
        int hx = BattleMap.PositionToCoordinateX(h.x), hy = BattleMap.PositionToCoordinateY(h.y);
        HashSet<(int, int)> monsters = new HashSet<(int, int)>(Walk(bm.gameObject).Where(g => g.GetComponent<MonsterOneAI>() != null)
            .Select(g => (BattleMap.PositionToCoordinateX(g.transform.localPosition.x), BattleMap.PositionToCoordinateY(g.transform.localPosition.y))));
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("hero (" + hx + ", " + hy + ") " + bm.heroM.text + "  H hero, M monster, i item, ^ hazard, # soil (2-7 dug into), . dug, = hard, R rock, ? out of view");
        // The window is 11 rows (hy-5 to hy+5) by 17 columns (hx-8 to hx+8), so the hero sits at
        // column 9 of row 6.
        for (int y = hy - 5; y <= hy + 5; y++)
        {
            for (int x = hx - 8; x <= hx + 8; x++) sb.Append(Cell(bm, x, y, hx, hy, monsters));
            sb.AppendLine();
        }
        return sb.ToString();
    }

    static char Cell(BattleMap bm, int x, int y, int hx, int hy, HashSet<(int, int)> monsters)
    {
        // The tests run in order, so the map edge beats the hero, and the hero beats a monster on
        // the same tile.
        if (x < 0 || y < 0 || x >= BattleMap.map_width || y >= BattleMap.map_height) return '~';
        if (x == hx && y == hy) return 'H';
        if (monsters.Contains((x, y))) return 'M';
        MapItemBox box = bm.mapItemArray[x, y];
        if (box == null || !box.gameObject.activeInHierarchy) return '?';
        // The first active child with an enabled sprite decides the cell: a WeaponsItemScript on
        // it gives '^', any other such child gives 'i'.
        for (int i = 0; i < box.transform.childCount; i++)
        {
            GameObject child = box.transform.GetChild(i).gameObject;
            UISprite s = child.GetComponent<UISprite>();
            if (child.activeInHierarchy && s != null && s.enabled) return child.GetComponent<WeaponsItemScript>() != null ? '^' : 'i';
        }
        string name = box.uiSprite.spriteName;
        if (name == string.Empty) return ' ';
        if (name == "1001" || name.StartsWith("Conner")) return '.';
        if (name == "1011") return '=';
        if (name == "1021") return 'R';
        // Other sprite names print as their last character unless it is '1', which prints '#': a
        // name ending in "4" prints '4'.
        return name.EndsWith("1") ? '#' : name[name.Length - 1];
    }
}
