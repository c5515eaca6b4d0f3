// The start program: builds the scene, runs the player loop and reads commands from standard
// input, one a line. After each it prints what the screen shows and what the stand-ins were asked.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Main feeds standard input to Execute one line at a time. Execute turns each line into a key
/// press, a drag, a button press or a pause, lets time pass, and returns what Screen renders from
/// the scene and EngineStandIn.log.
/// </summary>
public static class Program
{
    /// <summary>
    /// Each button word goes whole, as the trimmed line, to Scene.Press. It must equal a button
    /// name given in Scene.CreateCanvas, so "buy N" needs exactly one space, as in "buy 10" or "buy
    /// -1".
    /// </summary>
    const string Help = "commands: <button> (play, classic, barkbeetle, rotate, retry, menu, store, close, buy N, ad, removead, like, more, share, sound), back, put L|B|R x y, wait [seconds], help";

    public static void Main(string[] args)
    {
        // EngineStandIn is reset before the scene is built, the same order GameTest.Restart uses.
        EngineStandIn.Reset();
        Scene scene = Scene.Build();
        Console.WriteLine(Help);
        // The first screen comes after one second instead of Execute's default four.
        Console.Write(Execute(scene, "wait 1"));
        string line;
        // quitRequested is tested before each read. Once a command makes the game quit, later
        // input lines are neither read nor echoed.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            Console.Write(Execute(scene, line));
        }
        // The app ends when the game asks to quit or input ends; Unity writes PlayerPrefs then.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Every command except "help", an unknown button or a failure lets time pass through
    /// EngineStandIn.Wait. An empty line leaves w empty, so w[0] throws and lands in the catch;
    /// Main avoids that by skipping blank lines.
    /// </summary>
    public static string Execute(Scene scene, string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float wait = 4f;
        try
        {
            if (w[0] == "help")
            {
                return Help + "\n";
            }
            else if (w[0] == "wait")
            {
                // A bare "wait" keeps four seconds. The invariant culture makes "0.5" parse the
                // same everywhere, and a bad number throws before any time passes.
                wait = w.Length > 1 ? float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture) : wait;
            }
            else if (w[0] == "back")
            {
                EngineStandIn.PressKey(KeyCode.Escape);
            }
            else if (w[0] == "put" && w.Length == 4)
            {
                // "LBR".IndexOf maps the upper-cased letter to a tray slot, so "put b 3 4" gives
                // slot 1. A letter outside LBR gives -1, which fails in Scene.Put and is logged. A
                // put without exactly three arguments falls through to Press and is reported as no
                // button.
                scene.Put("LBR".IndexOf(w[1].ToUpperInvariant()), int.Parse(w[2]), int.Parse(w[3]));
            }
            else if (!scene.Press(line.Trim()))
            {
                return "no button '" + line.Trim() + "' on screen\n";
            }
            EngineStandIn.Wait(wait);
        }
        catch (Exception e)
        {
            // Errors are logged, not rethrown, so the loop keeps running and the error appears
            // among the next screen's log lines.
            EngineStandIn.log.Add("error: " + e.GetType().Name + ": " + e.Message);
        }
        return Screen(scene);
    }

    /// <summary>
    /// Menu details, play details, popups and log lines are each printed only when they apply. The
    /// log is emptied afterwards, so each screen shows only what happened since the previous one.
    /// </summary>
    public static string Screen(Scene scene)
    {
        StringBuilder sb = new StringBuilder();
        Core core = scene.core;
        List<string> panels = scene.ActivePanels();
        sb.AppendLine("panels: " + string.Join(", ", panels));
        if (core.Menu_panel.gameObject.activeInHierarchy)
        {
            sb.AppendLine(core.mn_best_score_txt.text + "   sound: " + scene.soundButton.spr.sprite.name);
            URLController url = scene.urlController;
            sb.AppendLine("promo: " + (url.team_name == string.Empty ? "-" : url.team_name) + ", " + url.listBunnerDatas.Count + " entries");
            foreach (BunnerData bd in url.listBunnerDatas)
            {
                string icon = bd.icon_sprite == null ? "no icon" : "icon " + bd.icon_sprite.texture.width + "x" + bd.icon_sprite.texture.height;
                sb.AppendLine("  " + bd.version + " " + bd.game_url + " (" + icon + ")");
            }
        }
        if (core.Play_panel.gameObject.activeInHierarchy)
        {
            // Unlimited wins over the count text, and " [+]" is added only while the plus mark is
            // active.
            string rotations = core.infinity_simbol.activeSelf ? "unlimited" : core.rotate_count_txt.text + (core.plus_simbol.activeSelf ? " [+]" : string.Empty);
            sb.AppendLine("mode: " + core.selected_game_modes + "   score: " + core.gm_score_txt.text + "   best: " + core.gm_best_score_txt.text + "   rotations: " + rotations);
            sb.Append(Board(scene));
            sb.AppendLine("tray: " + Tray(scene));
        }
        foreach (TextMesh t in Popups())
        {
            sb.AppendLine("popup: " + t.text);
        }
        foreach (string l in EngineStandIn.log)
        {
            sb.AppendLine("  " + l);
        }
        EngineStandIn.log.Clear();
        return sb.ToString();
    }

    // '.' empty, '#' stone, '*' lamp, a letter for a colour: Green Purple Yellow Blue pinK Cyan Red.
    static string Board(Scene scene)
    {
        StringBuilder sb = new StringBuilder();
        Generator gen = scene.generator;
        // Rows print from the highest y down to 0, each led by its y padded to two characters, so
        // the bottom row comes last as " 0 ...". A stone is shown over a lamp and a lamp over a
        // colour.
        for (int y = gen.maxMapSizeY - 1; y >= 0; y--)
        {
            sb.Append(y.ToString().PadLeft(2) + " ");
            for (int x = 0; x < gen.maxMapSizeX; x++)
            {
                Node n = gen.mapNodes[x, y];
                char c = n.isLock ? '#' : n.isLampBonus ? '*' : ".#GPYBKCR"[(int)n.colorNode];
                sb.Append(c).Append(' ');
            }
            sb.AppendLine();
        }
        // The footer is fixed at ten columns.
        sb.AppendLine("   0 1 2 3 4 5 6 7 8 9");
        return sb.ToString();
    }

    static string Tray(Scene scene)
    {
        List<string> parts = new List<string>();
        string[] slots = { "L", "B", "R" };
        for (int i = 0; i < 3; i++)
        {
            FigureGroup g = scene.groups[i];
            // A piece counts as dimmed when its first element's sprite alpha is below 1. An empty
            // slot prints "-".
            string mark = g.listInWorks.Count > 0 && g.listInWorks[0].GetComponent<Node>().rend.color.a < 1f ? " (dimmed)" : string.Empty;
            parts.Add(slots[i] + " " + (g.current == Enums.FigureForm.NONE ? "-" : g.current + mark));
        }
        return string.Join("   ", parts);
    }

    static List<TextMesh> Popups()
    {
        List<TextMesh> result = new List<TextMesh>();
        foreach (GameObject go in EngineStandIn.Objects())
        {
            TextMesh t = go.GetComponent<TextMesh>();
            // Only active text meshes with alpha above 0.01 count, so a score popup drops off the
            // screen once its fade is done.
            if (t != null && go.activeInHierarchy && t.color.a > 0.01f) result.Add(t);
        }
        return result;
    }
}
