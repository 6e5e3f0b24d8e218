using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
///     Plays the engine's part: starts the game from GameStart, runs frames and takes input lines.
/// </summary>
public static class GameHost
{
    /// <summary>
    /// Each simulated frame advances this much time, 30 frames per simulated second; every command
    /// line, tap and drag point costs at least one such frame.
    /// </summary>
    public const float FrameTime = 1f / 30f;

    /// <summary>Starts the stand-in of the game's servers on loopback and points the game at it.</summary>
    public static GameServer.GameServer StartServer(string _storageDir)
    {
        var server = new GameServer.GameServer(_storageDir);
        // The game reads ServerConfig.uServer to reach its servers, so this is set before
        // GameStart exists.
        Mimenia.SDK.Networking.ServerConfig.uServer = server.Start();
        return server;
    }

    public static GameObject Start()
    {
        var go = new GameObject("GameStart", typeof(GameStart));
        // One frame runs so the new GameStart has had a frame before the first command line is
        // read.
        EngineLoop.Frame(FrameTime);
        return go;
    }

    public static int Main()
    {
        // The server starts before the game so the game can reach it from its first frame.
        var server = StartServer(System.IO.Path.Combine(Application.persistentDataPath, "server"));
        Start();
        Run();
        // The game is shut down before the server it talks to is stopped.
        EngineLoop.Quit();
        server.Stop();
        return 0;
    }

    static void Run()
    {
        string line;
        // Reading stops at end of input or when the engine asks to quit.
        while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Runs of spaces collapse, and a blank line is skipped without advancing a frame.
            var parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                continue;
            try
            {
                switch (parts[0])
                {
                    case "quit":
                        return;
                    case "wait":
                        EngineLoop.Run(float.Parse(parts[1], CultureInfo.InvariantCulture), FrameTime);
                        break;
                    case "screen":
                        Console.Write(Screen());
                        break;
                    case "click":
                        // The path is cut from the raw line after "click" rather than taken from
                        // parts, so a path with spaces stays whole: "click A/B C" clicks "A/B C".
                        var refusal = ClickAt(line.Trim().Substring(5).Trim());
                        // Each refusal text ends in a space, so the path follows it directly.
                        Console.WriteLine(refusal == null ? "clicked" : refusal + line.Trim().Substring(5).Trim());
                        break;
                    case "tap":
                        Tap(float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture));
                        break;
                    case "type":
                        // The text is rejoined with single spaces, so runs of spaces in typed text
                        // become one. The path itself cannot hold a space here.
                        Console.WriteLine(Type(parts[1], string.Join(" ", parts.Skip(2))) ? "typed" : "nothing to type in at " + parts[1]);
                        break;
                    case "drag":
                        var points = parts.Skip(2).Select(p => float.Parse(p, CultureInfo.InvariantCulture)).ToArray();
                        // Numbers are taken in x,y pairs, and an odd trailing number is dropped:
                        // five numbers give two points.
                        if (!Drag(parts[1], Enumerable.Range(0, points.Length / 2).Select(i => new Vector2(points[2 * i], points[2 * i + 1])).ToArray()))
                            Console.WriteLine("nothing to drag at " + parts[1]);
                        break;
                    default:
                        Console.WriteLine("unknown command: " + parts[0]);
                        break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
            {
                Console.WriteLine("bad line: " + line.Trim());
            }
            // Every non-blank line except quit advances one frame, a bad or unknown line included.
            EngineLoop.Frame(FrameTime);
        }
    }

    public static string PathOf(Transform t)
    {
        // Names are joined from the root down, as in "Canvas/Panel/Ok"; Find takes paths in this
        // form.
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    public static GameObject Find(string path)
    {
        // The first root whose name matches wins. If that root lacks the child, roots with the
        // same name further on are still tried.
        foreach (var root in EngineLoop.RootObjects())
        {
            if (root.name == path)
                return root;
            if (path.StartsWith(root.name + "/"))
            {
                var t = root.transform.Find(path.Substring(root.name.Length + 1));
                if (t != null)
                    return t.gameObject;
            }
        }
        return null;
    }

    /// <summary>What a player would see: the open windows, then the HUD, each with its texts, buttons and input fields by path.</summary>
    public static string Screen()
    {
        var sb = new StringBuilder();
        foreach (var window in Mimenia.SDK.GUI.WindowBase.Opened)
        {
            sb.AppendLine("window " + window.name);
            Describe(window.gameObject, sb);
        }
        var hud = UIMainInterface.MainInterface;
        var hudLines = new StringBuilder();
        if (hud != null && hud.gameObject.activeInHierarchy)
            Describe(hud.gameObject, hudLines);
        // The "hud" header appears only when the HUD has something to list.
        if (hudLines.Length > 0)
            sb.Append("hud\n").Append(hudLines);
        var mapLines = MapLines().ToList();
        if (mapLines.Count > 0)
            sb.Append("map\n").Append(string.Concat(mapLines.Select(l => "  " + l + "\n")));
        return sb.ToString();
    }

    /// <summary>The renderer's part: each visible object on the map that can be touched, with the screen point of its middle; map objects
    /// also with their entity data's name and the entity's state, and a sign with its text.</summary>
    static IEnumerable<string> MapLines()
    {
        var camera = GameCamera.CameraActive;
        if (camera == null)
            yield break;
        // Ordinal sorting by path keeps the map listing in the same order on every run.
        foreach (var collider in Object.FindObjectsOfType<Collider>().OrderBy(c => PathOf(c.transform), StringComparer.Ordinal))
        {
            var point = camera.WorldToScreenPoint(collider.bounds.center);
            // Points behind the camera (z < 0) or off the screen rectangle are left out.
            if (point.z < 0 || point.x < 0 || point.y < 0 || point.x > UnityEngine.Screen.width || point.y > UnityEngine.Screen.height)
                continue;
            var line = collider.name;
            var view = collider.GetComponent<Mimenia.SDK.Entities.EntityView>();
            if (collider.GetComponent<Mimenia.SDK.Entities.MapObject>() != null && view != null && view.Entity != null)
                line += " " + view.Entity.EntityData.name;
            line += " " + Mathf.RoundToInt(point.x) + " " + Mathf.RoundToInt(point.y);
            if (view != null && view.Entity != null && view.Entity.CurrentEntityState != Mimenia.SDK.Entities.EntityState.NONE)
                line += " " + view.Entity.CurrentEntityState;
            var sign = collider.GetComponentInChildren<TextMesh>();
            if (sign != null)
                line += " \"" + sign.text.Replace("\r\n", " ") + "\"";
            yield return line;
        }
    }

    static void Describe(GameObject root, StringBuilder sb)
    {
        // The root itself is listed, and an object can appear once under each tag it matches.
        foreach (var go in root.GetComponentsInChildren<Transform>().Select(t => t.gameObject))
        {
            var text = go.GetComponent<Text>();
            if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
                sb.AppendLine("  " + PathOf(go.transform) + ": \"" + text.text + "\"");
            if (go.GetComponent<IPointerClickHandler>() != null)
                sb.AppendLine("  " + PathOf(go.transform) + " [button]");
            if (go.GetComponent<IBeginDragHandler>() != null)
                sb.AppendLine("  " + PathOf(go.transform) + " [drag]");
            var input = go.GetComponent<InputField>();
            if (input != null)
                sb.AppendLine("  " + PathOf(go.transform) + " [input] \"" + input.text + "\"");
        }
    }

    /// <summary>A UI click: every pointer-click handler of the object at the path (a Button runs its onClick).</summary>
    public static bool Click(string path)
    {
        return ClickAt(path) == null;
    }

    /// <summary>A UI click, when the game lets it reach the object; null when it was clicked, else why not.</summary>
    static string ClickAt(string path)
    {
        var go = Find(path);
        if (go == null || !go.activeInHierarchy)
            return "nothing to click at ";
        // A refused click reaches no handler.
        if (!GameCamera.ClickUI(go))
            return "click refused at ";
        var handlers = go.GetComponents<IPointerClickHandler>();
        foreach (var h in handlers)
            h.OnPointerClick(new PointerEventData(EventSystem.current));
        // An object that passes the gate but has no click handler is still reported as nothing to
        // click.
        return handlers.Length > 0 ? null : "nothing to click at ";
    }

    /// <summary>A player's typing: the input field at the path takes the text.</summary>
    public static bool Type(string path, string text)
    {
        var go = Find(path);
        // An inactive field takes no text.
        var input = go != null && go.activeInHierarchy ? go.GetComponent<InputField>() : null;
        if (input == null)
            return false;
        input.text = text;
        return true;
    }

    /// <summary>A touch at a screen point: the finger is down for one frame and lifted for the next.</summary>
    public static void Tap(float x, float y)
    {
        InputFeed.Press(new Vector2(x, y));
        EngineLoop.Frame(FrameTime);
        InputFeed.Release();
    }

    /// <summary>A drag that begins on the object at the path and passes over the screen points, a frame each, then ends: a UI
    /// drag for an object with drag handlers, else a drag of the finger from the map object's point.</summary>
    public static bool Drag(string path, Vector2[] points)
    {
        var go = Find(path);
        // An active camera is required even for a UI drag.
        if (go == null || !go.activeInHierarchy || GameCamera.CameraActive == null)
            return false;
        if (go.GetComponent<IBeginDragHandler>() != null)
        {
            // One event data object is shared by begin, drag and end, so handlers see the same
            // data throughout.
            var data = new PointerEventData(EventSystem.current);
            InputFeed.Move(go.transform.position);
            foreach (var h in go.GetComponents<IBeginDragHandler>())
                h.OnBeginDrag(data);
            EngineLoop.Frame(FrameTime);
            foreach (var point in points)
            {
                InputFeed.Move(point);
                foreach (var h in go.GetComponents<IDragHandler>())
                    h.OnDrag(data);
                EngineLoop.Frame(FrameTime);
            }
            // End handlers run without a frame after them; the caller's next frame follows.
            foreach (var h in go.GetComponents<IEndDragHandler>())
                h.OnEndDrag(data);
            return true;
        }
        // The finger goes down at the screen point of the object's position and is held for a
        // frame before the first move.
        InputFeed.Press(GameCamera.CameraActive.WorldToScreenPoint(go.transform.position));
        EngineLoop.Frame(FrameTime);
        foreach (var point in points)
        {
            InputFeed.Move(point);
            EngineLoop.Frame(FrameTime);
        }
        InputFeed.Release();
        return true;
    }
}
