using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part: starts play in a scene, plays typed commands and tells what the screen shows.
/// </summary>
public static class Game
{
    public const string Commands = "Commands: wait S | press KEY | hold KEY S | mouse DX DY | click NAME | hover NAME | leave NAME | menu OBJECT ITEM";

    /// <summary>What can be clicked in the scene: the object that must be shown, and what its click calls.</summary>
    public static readonly Dictionary<string, (GameObject shown, Action click)> Clicks = new Dictionary<string, (GameObject, Action)>();

    private static Dictionary<GameObject, bool> wasActive = new Dictionary<GameObject, bool>();

    /// <summary>Opens the scene at buildIndex and presses Play.</summary>
    public static void Start(int buildIndex)
    {
        Scenes.Register();
        Engine.Play(buildIndex, typeof(LevelManager).Assembly);
    }

    public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name);

    /// <summary>Plays one command and returns the screen, or the list of commands if it is not understood.</summary>
    public static string Do(string command)
    {
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var target = words.Length > 1 ? Find(words[1]) : null;
        switch (words.FirstOrDefault())
        {
            case "wait" when words.Length == 2 && Number(words[1], out var seconds):
                Engine.Run(seconds);
                break;
            case "press" when words.Length == 2 && Key(words[1], out var key):
                Hold(key, Engine.FrameTime);
                break;
            case "hold" when words.Length == 3 && Key(words[1], out var key) && Number(words[2], out var seconds):
                Hold(key, seconds);
                break;
            case "mouse" when words.Length == 3 && Number(words[1], out var x) && Number(words[2], out var y):
                Input.MoveMouse(x, y);
                Engine.Run(Engine.FrameTime);
                break;
            case "click" when words.Length == 2 && Clicks.TryGetValue(words[1], out var click) && click.shown.activeInHierarchy:
                Call(click.click);
                break;
            case "hover" when words.Length == 2 && target != null:
                Call(() => Array.ForEach(target.GetComponents<IPointerEnterHandler>(), h => h.OnPointerEnter(new PointerEventData())));
                break;
            case "leave" when words.Length == 2 && target != null:
                Call(() => Array.ForEach(target.GetComponents<IPointerExitHandler>(), h => h.OnPointerExit(new PointerEventData())));
                break;
            case "menu" when words.Length > 2 && target != null && MenuItem(target, string.Join(' ', words.Skip(2))) is Action item:
                Call(item);
                break;
            default:
                return Commands;
        }
        return Screen();
    }

    /// <summary>The scene, camera, music, cursor and player on one line, then each text and image shown and what went on or off.</summary>
    public static string Screen()
    {
        var objects = Engine.Objects.Where(o => o.activeInHierarchy).ToList();
        var line = $"scene {Engine.SceneIndex}";
        if (objects.LastOrDefault(o => o.name.EndsWith("Camera")) is GameObject camera) line += $" | camera: {camera.name}";
        if (objects.Select(o => o.GetComponent<AudioSource>()).FirstOrDefault(a => a != null) is AudioSource music)
            line += $" | music {music.volume:0.00} {(music.isPlaying ? "playing" : "stopped")}";
        line += $" | cursor {(Cursor.lockState == CursorLockMode.Locked ? "locked" : "free")}{(Cursor.visible ? "" : " hidden")}";
        if (Cursor.texture != null) line += $" {Cursor.texture.name}";
        if (Find("Player") is GameObject player) line += $" | player {player.transform.position}";
        var lines = new List<string> { line };
        foreach (var o in objects)
        {
            foreach (var image in o.GetComponents<Image>().Where(i => i.enabled))
                lines.Add($"  {o.name}: color {image.color}{(image.fillAmount < 1 ? $", fill {image.fillAmount:0.00}" : "")}");
            foreach (var text in o.GetComponents<TextMeshProUGUI>().Where(t => t.enabled && t.text != ""))
                lines.Add($"  {o.name}: {text.text}{(text.fontStyle == FontStyles.Italic ? " (italic)" : "")}");
            if (o.name == "Door")
            {
                var forward = o.transform.rotation * Vector3.forward;
                lines.Add($"  Door: turned {Math.Atan2(forward.x, forward.z) * 180 / Math.PI:0}°");
            }
        }
        var switched = Engine.Objects.Where(o => wasActive.TryGetValue(o, out var was) && was != o.activeSelf).ToList();
        if (switched.Count > 0) lines.Add("  switched " + string.Join(", ", switched.Select(o => $"{o.name} {(o.activeSelf ? "on" : "off")}")));
        wasActive = Engine.Objects.ToDictionary(o => o, o => o.activeSelf);
        return string.Join(Environment.NewLine, lines);
    }

    private static void Hold(KeyCode key, float seconds)
    {
        Input.PressKey(key);
        Engine.Run(seconds);
        Input.ReleaseKey(key);
    }

    /// <summary>A UI event or editor menu item: what it throws is logged, as Unity logs it, and a frame is played.</summary>
    private static void Call(Action action)
    {
        try { action(); }
        catch (Exception e) { Debug.LogException(e is TargetInvocationException { InnerException: { } inner } ? inner : e); }
        Engine.Run(Engine.FrameTime);
    }

    /// <summary>The script's method marked [ContextMenu(item)], as the editor offers it.</summary>
    private static Action MenuItem(GameObject target, string item) =>
        target.GetComponents<MonoBehaviour>()
            .SelectMany(s => s.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(m => m.GetCustomAttribute<ContextMenu>()?.menuItem == item)
                .Select(m => (Action)(() => m.Invoke(s, null))))
            .FirstOrDefault();

    private static bool Number(string word, out float value) =>
        float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    private static bool Key(string word, out KeyCode key) =>
        Enum.TryParse(word, true, out key) && !char.IsDigit(word[0]) && key != KeyCode.None;
}
