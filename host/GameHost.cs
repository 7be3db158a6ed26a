// The start's engine part: builds the scene through SceneBuilder, runs the frame loop and carries out the
// player's typed commands (wait, click, hover, drag, key, slide, scroll, show, quit), printing what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameHost {
    readonly TextWriter output;

    public GameHost(TextWriter output) {
        this.output = output;
    }

    /// <summary>Registers the scene builder, builds the scene and runs its first frame.</summary>
    public void Start() {
        Engine.Reset();
        SceneManager.sceneBuilder = SceneBuilder.Build;
        SceneManager.LoadScene("Main");
        Engine.Frame();
    }

    /// <summary>The object's path; a name its earlier siblings share gets its place among them, as in Row[2].</summary>
    public static string PathOf(GameObject go) {
        var parent = go.transform.parent;
        if (parent == null) return go.name;
        int same = parent.Cast<Transform>().TakeWhile(t => t != go.transform).Count(t => t.name == go.name);
        return PathOf(parent.gameObject) + "/" + go.name + (same > 0 ? $"[{same}]" : "");
    }

    /// <summary>The active object named so, or whose path ends with the given path.</summary>
    public static GameObject Find(string name) {
        var all = Engine.AllGameObjects().Where(g => g.activeInHierarchy).ToList();
        return all.FirstOrDefault(g => g.name == name)
            ?? all.FirstOrDefault(g => PathOf(g) == name || PathOf(g).EndsWith("/" + name));
    }

    /// <summary>Carries out one command line; returns false once the game has quit.</summary>
    public bool Execute(string line) {
        // A name with spaces is written in quotes: click "Main Camera".
        var parts = Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray();
        if (parts.Length == 0) return !Engine.QuitRequested;
        try {
            switch (parts[0]) {
            case "wait": Engine.RunFor(float.Parse(parts[1], CultureInfo.InvariantCulture)); break;
            case "click": Click(Require(parts[1])); break;
            case "hover": EventSystem.PointAt(Point(Require(parts[1]))); Engine.Frame(); break;
            case "drag": Drag(Require(parts[1]), Require(parts[2])); break;
            case "key": Key(Enum.Parse<KeyCode>(parts[1], true)); break;
            case "slide": Slide(Require(parts[1]), float.Parse(parts[2], CultureInfo.InvariantCulture)); break;
            case "scroll": Input.SetMouseScrollDelta(new Vector2(0, float.Parse(parts[1], CultureInfo.InvariantCulture))); Engine.Frame(); break;
            case "show": Show(parts.Length > 1 ? Require(parts[1]) : null); break;
            case "quit": Application.Quit(); break;
            default: output.WriteLine($"unknown command: {parts[0]}"); break;
            }
        } catch (ArgumentException e) {
            output.WriteLine(e.Message);
        } catch (IndexOutOfRangeException) {
            output.WriteLine($"{parts[0]}: missing argument");
        }
        return !Engine.QuitRequested;
    }

    static GameObject Require(string name) => Find(name) ?? throw new ArgumentException($"no active object {name}");

    /// <summary>UI objects are pointed at directly; a world object through its own collider's centre.</summary>
    static GameObject Point(GameObject go) {
        var collider = go.GetComponent<BoxCollider>();
        if (collider == null) return go;
        EventSystem.pointerTarget = null;
        Input.SetMousePosition(Camera.main.WorldToScreenPoint(collider.transform.TransformPoint(collider.center)));
        return null;
    }

    static void Press(bool held) {
        Input.SetMouseButton(0, held);
        Engine.Frame();
    }

    static void Click(GameObject go) {
        EventSystem.PointAt(Point(go));
        Engine.Frame();
        Press(true);
        Press(false);
    }

    static void Drag(GameObject from, GameObject to) {
        EventSystem.PointAt(Point(from));
        Engine.Frame();
        Press(true);
        EventSystem.PointAt(Point(to));
        Engine.Frame();
        Engine.Frame();
        Press(false);
    }

    static void Key(KeyCode key) {
        Input.SetKey(key, true);
        Engine.Frame();
        Input.SetKey(key, false);
        Engine.Frame();
    }

    static void Slide(GameObject go, float value) {
        var slider = go.GetComponentInChildren<Slider>() ?? throw new ArgumentException($"{go.name} has no slider");
        EventSystem.PointAt(slider.gameObject);
        Press(true);
        slider.value = value;
        Press(false);
    }

    void Show(GameObject root) {
        var roots = root != null ? new[] { root } : Engine.RootGameObjects().Where(g => g.activeInHierarchy).ToArray();
        foreach (var text in roots.SelectMany(r => r.GetComponentsInChildren<TMP_Text>()))
            if (text.enabled && !string.IsNullOrEmpty(text.text)) output.WriteLine($"{PathOf(text.gameObject)}: {text.text}");
    }
}
