// The host player: loads the scene, runs frames at a fixed step and turns typed commands into what the engine would
// hand the game (a UI button's persistent calls, a tap on a map node, a finger on the dial, a swipe, a key, an OnGUI
// click). Each command returns the log lines it caused and one line of state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using SequenceWorldMap;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drives the scene built in the constructor one fixed frame at a time; every command ends with at
/// least one Frame, so game time moves only through commands.
/// </summary>
public class HostPlayer
{
    /// <summary>
    /// Seconds per simulated frame. "wait S" runs Math.Round(S / Step) frames: wait 1 gives 30
    /// frames, wait 0.05 gives round(1.5) = 2, and wait 0.01 gives round(0.3) = 0, so nothing runs.
    /// </summary>
    public const float Step = 1f / 30f;
    public const string Usage = "usage: wait S | click Type.Method | tap W L | draw A B C ... | swipe DX DY | key K | gui X Y";

    /// <summary>
    /// Chooses which scene the constructor builds and which state line Capture appends after each
    /// command.
    /// </summary>
    public readonly bool Bench;
    public readonly string StartOutput; // what loading the scene and its first frame printed

    public HostPlayer(bool bench = false)
    {
        Bench = bench;
        // The scene build and its first frame run inside Capture, so their log lines, any
        // exception and a first state line all end up in StartOutput.
        StartOutput = Capture(() =>
        {
            if (bench) GameScene.BuildBench();
            else GameScene.Build();
            Frame();
        });
    }

    public string Run(string commandLine)
    {
        // A null separator array splits on any whitespace, and RemoveEmptyEntries drops the gaps,
        // so repeated spaces between words are harmless.
        string[] words = commandLine.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // A blank command returns an empty string without running a frame or building a state
        // line.
        return words.Length == 0 ? "" : Capture(() => Execute(words));
    }

    static void Frame()
    {
        // Input.EndFrame runs after the frame's updates, so input set before a Frame call is seen
        // by that frame's updates first.
        PlayerLoop.RunFrame(Step);
        Input.EndFrame();
    }

    /// <summary>
    /// Uses the invariant culture so "0.5" parses the same on every locale; it throws on bad text,
    /// so it is only called after IsNumber has accepted the same string.
    /// </summary>
    static float Number(string s) => float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
    static bool IsNumber(string s) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out _);

    void Execute(string[] w)
    {
        int n = w.Length;
        switch (w[0])
        {
            // A negative or tiny wait rounds to a count of zero or less, and the loop then runs no
            // frames.
            case "wait" when n == 2 && IsNumber(w[1]):
                for (int i = (int)Math.Round(Number(w[1]) / Step); i > 0; i--) Frame();
                return;
            // The dot must come after at least one character, so ".Method" is rejected and Click
            // always gets a non-empty type part.
            case "click" when n == 2 && w[1].IndexOf('.') > 0:
                Click(w[1]);
                return;
            case "tap" when n == 3 && int.TryParse(w[1], out int world) && int.TryParse(w[2], out int level):
                Tap(world, level);
                return;
            // Each dial id must parse to 0..8, because Draw uses it directly as an index into
            // dial.inputButtons.
            case "draw" when n > 1 && w.Skip(1).All(a => int.TryParse(a, out int b) && b >= 0 && b < 9):
                Draw(w.Skip(1).Select(int.Parse).ToArray());
                return;
            case "swipe" when n == 3 && IsNumber(w[1]) && IsNumber(w[2]):
                Swipe(Number(w[1]), Number(w[2]));
                return;
            // Key returns null for unknown names, so the pattern fails and the command falls
            // through to the usage line.
            case "key" when n == 2 && Key(w[1]) is KeyCode key:
                // Sends only a key-up, then runs one frame for the game to see it.
                Input.SetKeyUp(key);
                Frame();
                return;
            case "gui" when n == 3 && IsNumber(w[1]) && IsNumber(w[2]):
                // The OnGUI click is set for exactly one frame and then cleared, so it cannot
                // register again on later frames.
                GUI.SetClick(new Vector2(Number(w[1]), Number(w[2])));
                Frame();
                GUI.ClearClick();
                return;
        }
        // Any command whose guard fails, including a known verb with bad arguments, ends here; the
        // usage line goes into the captured output.
        Console.WriteLine(Usage);
    }

    // A KeyCode name; a lone digit means the number-row key (1 = Alpha1).
    static KeyCode? Key(string name)
    {
        // Turns "1" into "Alpha1" before the enum lookup.
        if (name.Length == 1 && char.IsDigit(name[0])) name = "Alpha" + name;
        // Numeric strings are rejected first because Enum.TryParse accepts numbers such as "13" as
        // raw enum values; name matching ignores case.
        return !IsNumber(name) && Enum.TryParse(name, true, out KeyCode key) ? key : (KeyCode?)null;
    }

    // The first shown, interactable button with that persistent call runs all its calls; a method no button of the
    // scene calls is called directly on the first component of that type (active objects first).
    static void Click(string label)
    {
        // Collects every button whose persistent calls include the label, whether or not it is
        // shown.
        var buttons = GameScene.Buttons.Where(b => b.Calls.Any(c => c.Label == label)).ToList();
        if (buttons.Count > 0)
        {
            // When matching buttons exist but none is clickable, only a message is printed; the
            // direct-call fallback is not tried.
            var button = buttons.FirstOrDefault(b => b.Clickable);
            if (button == null) Console.WriteLine("(no " + label + " button is shown and interactable)");
            else button.Click();
        }
        else
        {
            // LastIndexOf splits a namespaced label such as "A.B.Method" into type "A.B" and
            // method "Method", which the FullName test below can match.
            int dot = label.LastIndexOf('.');
            string typeName = label.Substring(0, dot), methodName = label.Substring(dot + 1);
            // OrderBy is stable, so active objects come first and scene order is kept within each
            // group.
            var target = PlayerLoop.FindAll<Component>().Where(c => c.GetType().Name == typeName || c.GetType().FullName == typeName)
                .OrderBy(c => c.gameObject.activeInHierarchy ? 0 : 1).FirstOrDefault();
            // Only a public, parameterless instance method is found; overloads that take arguments
            // are ignored.
            var method = target?.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
            if (method == null) Console.WriteLine("(no " + typeName + " in the scene with a public " + methodName + "())");
            else
            {
                // Reflection wraps the game's exception, so the inner one is reported to show the
                // game's own type, message and frame.
                try { method.Invoke(target, null); }
                catch (TargetInvocationException e) { Report(e.InnerException); }
            }
        }
        // A frame runs even when nothing was found or clicked, so every click advances time by one
        // step.
        Frame();
    }

    // Map node numbers are 1-based, as the schematics write them (node "1" is LevelIndex 0).
    static void Tap(int world, int level)
    {
        var worlds = WorldHandler.Instance.GetAllWorlds();
        // World numbers are 1-based: world 1 is worlds[0], and a world out of range gives a null
        // map.
        var map = world >= 1 && world <= worlds.Length ? worlds[world - 1].InstantiatedMap : null;
        // Unity's bool test on map and node also treats destroyed objects as missing. Level 1 asks
        // for index 0.
        var node = map ? map.GetNodeAtIndex(level - 1) : null;
        if (!node) Console.WriteLine("(world " + world + " has no map node " + level + ")");
        else if (!node.gameObject.activeInHierarchy || !OnScreen(node.transform.position)) Console.WriteLine("(map node " + world + " " + level + " is not shown)");
        else node.gameObject.SendMessage("OnMouseUpAsButton");
        Frame();
    }

    static bool OnScreen(Vector3 position)
    {
        // Viewport coordinates run from 0 to 1 across the camera view; the bounds are inclusive,
        // so a node exactly on the edge counts as shown.
        Vector3 p = Camera.main.WorldToViewportPoint(position);
        return p.x >= 0 && p.x <= 1 && p.y >= 0 && p.y <= 1;
    }

    // A finger put on button A, moved across B, C, ... and lifted: the dial's buttons get the EventSystem's pointer
    // events, the dial follows the finger's touch. The touch stays where it went down: over the dial (UI) EasyTouch
    // reports no swipe, as EasyTouch with UI detection doesn't.
    static void Draw(int[] ids)
    {
        var dial = GameScene.Dial;
        // A hidden dial still costs one frame, so frame counts stay the same for every command.
        if (!dial.gameObject.activeInHierarchy)
        {
            Console.WriteLine("(the dial is not shown)");
            Frame();
            return;
        }
        Vector2 at = GameScene.DialPoint(ids[0]);
        // One PointerEventData is shared by all events of the gesture; only its position changes
        // as the finger moves from button to button.
        var data = new PointerEventData { pointerId = 0, position = at };
        var current = dial.inputButtons[ids[0]];
        // The first button gets enter and down under a Began touch, then one frame runs before the
        // touch turns Stationary.
        Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Began, position = at });
        ((IPointerEnterHandler)current).OnPointerEnter(data);
        ((IPointerDownHandler)current).OnPointerDown(data);
        Frame();
        Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Stationary, position = at });
        foreach (int id in ids.Skip(1))
        {
            ((IPointerExitHandler)current).OnPointerExit(data);
            current = dial.inputButtons[id];
            data.position = GameScene.DialPoint(id);
            ((IPointerEnterHandler)current).OnPointerEnter(data);
            Frame();
        }
        // The Ended touch and the last button's exit share one frame. The next frame runs with no
        // touches, so the finger is fully lifted.
        Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Ended, position = at });
        ((IPointerExitHandler)current).OnPointerExit(data);
        Frame();
        Input.SetTouches();
        Frame();
    }

    // A finger dragged from the middle of the screen over six frames, then lifted.
    static void Swipe(float dx, float dy)
    {
        // The drag is split into 6 equal moves: "swipe 120 0" moves 20 px per frame and ends 120
        // px right of center. The gesture takes 9 frames: began, six moves, ended, then no touch.
        const int steps = 6;
        var start = new Vector2(Screen.width / 2f, Screen.height / 2f);
        var delta = new Vector2(dx, dy) * (1f / steps);
        Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Began, position = start });
        Frame();
        for (int i = 1; i <= steps; i++)
        {
            Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Moved, position = start + delta * i, deltaPosition = delta });
            Frame();
        }
        Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Ended, position = start + delta * steps });
        Frame();
        Input.SetTouches();
        Frame();
    }

    // ---- output ----

    static void Report(Exception e) =>
        Console.WriteLine("ERROR: " + e.GetType().FullName + ": " + e.Message + "\n  " + e.StackTrace?.Split('\n')[0].Trim());

    /// <summary>
    /// Output goes to a StringWriter while the action runs. The catch runs before the finally, so a
    /// reported exception is logged into the capture, and the real console is restored even after a
    /// failure.
    /// </summary>
    string Capture(Action action)
    {
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        catch (Exception e) { Report(e); }
        finally { Console.SetOut(console); }
        string state;
        // The state line is built after the console is restored. If it fails, a "(no state ...)"
        // text takes its place, so Run and the constructor never throw.
        try { state = Bench ? BenchState() : GameLine(); }
        catch (Exception e) { state = "(no state: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim() + ")"; }
        // Result: the collapsed log lines, then one state line ending in a newline.
        return Collapse(log.ToString()) + state + "\n";
    }

    // Repeated log lines (an Update that logs every frame) are shown once with their count.
    static string Collapse(string log)
    {
        // Line endings are normalised to "\n", and the empty entry left after the final newline is
        // dropped, so it is not counted as a line.
        var lines = log.Replace("\r\n", "\n").Split('\n').ToList();
        if (lines.Count > 0 && lines[lines.Count - 1] == "") lines.RemoveAt(lines.Count - 1);
        var output = new System.Text.StringBuilder();
        // Only consecutive identical lines merge: "a", "a", "b", "a" becomes "a (x2)", "b", "a".
        for (int i = 0; i < lines.Count;)
        {
            int j = i;
            while (j < lines.Count && lines[j] == lines[i]) j++;
            output.Append(lines[i]).Append(j - i > 1 ? " (x" + (j - i) + ")" : "").Append('\n');
            i = j;
        }
        return output.ToString();
    }

    /// <summary>
    /// Drops z and uses Vector2's own ToString formatting.
    /// </summary>
    static string P(Vector3 v) => ((Vector2)v).ToString();

    /// <summary>
    /// Targets that are null or destroyed are skipped through Unity's bool test.
    /// </summary>
    static string BenchState() =>
        string.Join(" | ", GameScene.BenchTargets.Where(t => t).Select(t => t.name + " " + P(t.position) + " scale " + P(t.localScale)));

    /// <summary>
    /// Maps each move to a direction word. Indexing throws for a MoveAction value that is not
    /// listed here.
    /// </summary>
    static readonly Dictionary<MoveAction, string> Arrow = new Dictionary<MoveAction, string>
        { { MoveAction.XNegative, "left" }, { MoveAction.YPositive, "up" }, { MoveAction.XPositive, "right" }, { MoveAction.YNegative, "down" } };

    // Windows shown, where the game is, the player, the dial, hints, the maps, the camera and the music.
    static string GameLine()
    {
        // Lists only windows that exist and are active in the hierarchy, in GameScene.Windows
        // order.
        var parts = new List<string> { "[" + string.Join(", ", GameScene.Windows.Where(w => w && w.activeInHierarchy).Select(w => w.name)) + "]" };
        var game = GameHandler.Instance;
        var state = game.GameState;
        // The tutorial world is named as such; any other world is shown 1-based, e.g. index 0
        // prints "world 1".
        bool tutorial = state.CurrentWorld != null && state.CurrentWorld == WorldHandler.Instance.GetTutorialWorld();
        string where = tutorial ? "tutorial" : "world " + (state.CurrentWorldIndex + 1);
        // The level number is added only while a level instance exists, and is 1-based.
        if (state.CurrentLevelInstance != null) where += " level " + (state.CurrentLevelIndex + 1);
        parts.Add(where + (game.GamePlaying ? ", playing" : ", not playing") + (game.LevelWon ? ", won" : ""));

        // Every live mover is listed; it is "player" only when it is the same object as
        // GameHandler's PlayerGridMover.
        var movers = GridMover.AllGridMovers.Where(m => m).ToList();
        foreach (var m in movers)
            parts.Add((m == game.PlayerGridMover ? "player " : "clone ") + P(m.transform.position) + (m.runningUpdate ? " moving " + string.Join(" ", m.ActionList.Select(a => Arrow[a])) : " still"));

        var dial = GameScene.Dial;
        // Private fields are read through GameScene.Get; a null or mismatched field fails the
        // pattern and the part is left out.
        if (Get(dial, "inputChain") is LinkedList<InputButton> chain && chain.Count > 0)
            parts.Add("dial " + string.Join("-", chain.Select(b => b.InputId)));
        // A button counts as glowing only if it has a hint effect whose private particle system is
        // playing.
        var glowing = dial.inputButtons.Where(b => b.HintEffect && ((ParticleSystem)Get(b.HintEffect, "particleSystemEffect")).isPlaying).ToList();
        if (glowing.Count > 0) parts.Add("dial glow " + string.Join(" ", glowing.Select(b => b.InputId)));
        foreach (var b in glowing) ((ParticleSystem)Get(b.HintEffect, "particleSystemEffect")).Stop(); // a glow lasts one command

        // Active preview objects are grouped by name with "(Clone)" removed: two "X(Clone)" and
        // one "X" print as "3 X".
        if (game.PlayerGridMover && Get(game.PlayerGridMover.navigater, "gameObjectsBeginUsed") is List<GameObject> preview && preview.Count > 0)
            parts.Add("preview " + string.Join(", ", preview.Where(g => g && g.activeSelf).GroupBy(g => g.name.Replace("(Clone)", ""))
                .Select(g => g.Count() + " " + g.Key)));

        var arrows = PlayerLoop.FindAll<TurtorialArrow>().Where(a => a.gameObject.activeInHierarchy).ToList();
        if (arrows.Count > 0) parts.Add("tutorial arrows " + string.Join(" ", arrows.Select(a => P(a.transform.position))));
        var writers = PlayerLoop.FindAll<TextWriterAnimation>().Where(t => t.gameObject.activeInHierarchy).ToList();
        // Shows the text each active credits writer has typed so far, each in quotes, separated by
        // " / ".
        if (writers.Count > 0) parts.Add("credits " + string.Join(" / ", writers.Select(t => "\"" + ((UnityEngine.UI.Text)Get(t, "text")).text + "\"")));

        var hintButton = HintHandler.Instance.HintButtonScript;
        string hints = "hints " + RegularHintCurrency.Instance.CurrentValue;
        // Dots, "off" and "no more hints" are added only while the hint button is active; the
        // regular hint count is always shown.
        if (hintButton.gameObject.activeInHierarchy)
            hints += " (dots " + hintButton.CurrentNumberOfDots + (hintButton.interactable ? "" : ", off")
                + (((UnityEngine.UI.Image)Get(hintButton, "noMoreHintsImage")).gameObject.activeSelf ? ", no more hints" : "") + ")";
        // The super hint count comes from SuperHintCurrency's private currentValue field.
        parts.Add(hints + " super " + Get(SuperHintCurrency.Instance, "currentValue"));

        // One entry per world, numbered from 1: "-" when no map is instantiated, otherwise nodes
        // in LevelIndex order as C (completed), U (unlocked) or L (locked), with "*" for a reward.
        // Example: "2[C U* L]".
        var maps = WorldHandler.Instance.GetAllWorlds().Select((w, i) => (i + 1) + "[" + (w.InstantiatedMap == null ? "-" :
            string.Join(" ", w.InstantiatedMap.Nodes.Values.OrderBy(node => node.LevelIndex).Select(node =>
                (node.IsCompleted ? "C" : node.IsUnlocked ? "U" : "L") + (node.HasReward ? "*" : "")))) + "]");
        parts.Add("maps " + string.Join(" ", maps));
        // Skipped when there is no main camera.
        if (Camera.main) parts.Add("camera " + P(Camera.main.transform.position));

        var sound = SoundHandler.Instance;
        // Volumes use two decimals in the invariant culture. "by the player" is added only when
        // the mute came from the user.
        parts.Add("music menu " + ((AudioSource)Get(sound, "bGMMenu")).volume.ToString("0.00", CultureInfo.InvariantCulture)
            + " game " + ((AudioSource)Get(sound, "bGMGame")).volume.ToString("0.00", CultureInfo.InvariantCulture)
            + (sound.Muted ? ", muted" + (sound.MutedByUser ? " by the player" : "") : ""));
        return string.Join(" | ", parts);
    }

    /// <summary>
    /// Returns null for a null target instead of passing it to GameScene.Get.
    /// </summary>
    static object Get(object target, string field) => target == null ? null : GameScene.Get(target, field);
}
