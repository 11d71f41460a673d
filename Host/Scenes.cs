using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using TMPro;
using UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lays out the scenes by build index, as Unity's scene files would: only the objects and serialized
/// fields that the scripts use.
/// </summary>
public static class Scenes
{
    private static readonly Dictionary<string, DialogueTextSO> dialogues = new Dictionary<string, DialogueTextSO>();

    public static void Register()
    {
        Engine.Register(0, Menu);
        Engine.Register(1, ChapterOne);
        Engine.Register(2, ChapterTwo);
        Engine.Register(3, ChapterThree);
        Engine.Register(4, ChapterFour);
        Engine.Register(5, Final);
        Engine.Register(6, FatherBattle);
    }

    /// <summary>Sets a serialized field, private ones and those of a base class included, as scene loading does.</summary>
    public static void Set(object target, string field, object value)
    {
        for (var type = target.GetType(); type != null; type = type.BaseType)
        {
            var info = type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
            if (info == null) continue;
            info.SetValue(target, value);
            return;
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    /// <summary>The dialogue asset src/Dialogues/NAME.json, read once as Unity reads an asset.</summary>
    public static DialogueTextSO Dialogue(string name)
    {
        if (!dialogues.TryGetValue(name, out var dialogue))
        {
            var json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Dialogues", name + ".json"));
            var options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };
            dialogues[name] = dialogue = JsonSerializer.Deserialize<DialogueTextSO>(json, options);
        }
        return dialogue;
    }

    private static T Add<T>(GameObject gameObject, params (string, object)[] fields) where T : Component, new()
    {
        var component = gameObject.AddComponent<T>();
        foreach (var (field, value) in fields) Set(component, field, value);
        return component;
    }

    private static GameObject Make(string name, Vector3 position = default, GameObject parent = null, bool active = true)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.parent = parent?.transform;
        gameObject.transform.localPosition = position;
        gameObject.SetActive(active);
        return gameObject;
    }

    private static TextMeshProUGUI Text(string name, GameObject parent = null, bool active = true) =>
        Make(name, parent: parent, active: active).AddComponent<TextMeshProUGUI>();

    private static GameObject Box(GameObject gameObject, Vector3 size, bool isTrigger = false)
    {
        var collider = gameObject.AddComponent<Collider>();
        collider.size = size;
        collider.isTrigger = isTrigger;
        return gameObject;
    }

    private static void Fade()
    {
        var fade = Make("Fade");
        var image = fade.AddComponent<Image>();
        image.color = new Color(0, 0, 0, 1);
        Add<Fading>(fade, ("fadeImage", image));
    }

    private static VolumeFader Music()
    {
        var music = Make("Music");
        music.AddComponent<AudioSource>().volume = 0;
        return music.AddComponent<VolumeFader>();
    }

    /// <summary>The dialogue box, hidden at first; a click on it goes to the next line.</summary>
    private static void DialogueUI(DialogueTextSO first)
    {
        var dialogue = Make("Dialogue");
        var box = Make("Dialogue Box", parent: dialogue, active: false);
        var manager = Add<DialogueManager>(dialogue, ("personNameText", Text("Speaker", box)), ("textDialogue", Text("Line", box)),
            ("dialogueBox", box), ("dialogueTextSO", first));
        Game.Clicks["Dialogue"] = (box, manager.NextParagraph);
    }

    /// <summary>The player, tagged Player, with its box.</summary>
    private static GameObject Player()
    {
        var player = Make("Player", new Vector3(0, 1, 0));
        player.tag = "Player";
        player.AddComponent<Rigidbody>();
        return Box(player, new Vector3(0.15f, 2, 0.15f));
    }

    /// <summary>What chapters one to four share; returns the music.</summary>
    private static VolumeFader Chapter(DialogueTextSO firstDialogue)
    {
        Fade();
        var music = Music();
        Make("Inputs").AddComponent<Inputs>();
        DialogueUI(firstDialogue);
        var task = Text("Task", Make("Task Box"), active: false);
        Add<TaskBox>(task.transform.parent.gameObject, ("taskGameObject", task.gameObject), ("taskText", task));
        var floor = Box(Make("Floor", new Vector3(0, -0.5f, 0)), new Vector3(30, 1, 30));
        Box(Make("Wall", new Vector3(-3, 3, 0)), new Vector3(1, 6, 30));
        var orientation = Make("Orientation").transform;
        var camera = Make("Player Camera", new Vector3(0, 1, 0));
        var player = Player();
        Add<PlayerBasicMovement>(player, ("orientation", orientation), ("cameraTransform", camera.transform), ("startingGround", floor));
        Add<PlayerCameraRotation>(camera, ("orientation", orientation));
        Add<PlayerCameraPosition>(camera, ("playerPosition", player.transform));
        return music;
    }

    /// <summary>An interaction spot a few metres ahead: a trigger pad on the floor with a hidden prompt.</summary>
    private static T Spot<T>(string name, ObjectActionSO action, params (string, object)[] fields) where T : ObjectInteraction, new()
    {
        var spot = Box(Make(name, new Vector3(0, 0.25f, 4)), new Vector3(2, 0.5f, 2), isTrigger: true);
        var prompt = Text(name + " Prompt", spot, active: false);
        var interaction = Add<T>(spot, fields);
        Set(interaction, "objectAction", action);
        Set(interaction, "interactionGameobject", prompt.gameObject);
        Set(interaction, "interactionText", prompt);
        return interaction;
    }

    private static void Menu()
    {
        Fade();
        var music = Music();
        Add<MouseIcons>(Make("Mouse Icons"), ("defaultMouse", new Texture2D { name = "Default Mouse" }),
            ("handMouse", new Texture2D { name = "Hand Mouse" }));
        var menu = Add<MainMenu>(Make("MainMenu"), ("volumeFader", music));
        MenuButton("Start", menu.LoadFirstScene);
        MenuButton("Quit", menu.Quit);
    }

    private static void MenuButton(string name, Action click)
    {
        var button = Make(name);
        var image = button.AddComponent<Image>();
        image.color = new Color(1, 1, 1, 1);
        var component = button.AddComponent<Button>();
        component.targetGraphic = image;
        component.colors = new ColorBlock { normalColor = image.color, highlightedColor = new Color(0.8f, 0.8f, 0.8f, 1) };
        button.AddComponent<ButtonClick>();
        Game.Clicks[name] = (button, click);
    }

    private static void ChapterOne()
    {
        var music = Chapter(Dialogue("wakeup"));
        var door = Make("Door", new Vector3(2, 1, 8));
        var momCamera = Make("Mom Camera", active: false);
        var bedCamera = Make("Bed Camera");
        var manager = Add<ChapterOneManager>(Make("Chapter One"), ("level", LevelsEnum.Cutscene1), ("volumeFader", music),
            ("door", door), ("openDoorsVector", new Vector3(0, 90, 0)), ("momCamera", momCamera), ("bedCamera", bedCamera), ("freeTime", 30f));
        var prompt = Text("Wake Up Prompt", active: false);
        Set(manager, "levelDialogues", Add<LevelDialogues>(Make("Level Dialogues"), ("wakeupDialogue", Dialogue("wakeup")),
            ("motherDialogue", Dialogue("mother")), ("interactionObject", prompt.gameObject), ("intText", prompt), ("chapterOneManager", manager)));
        Spot<HideInteraction>("Hide", new HideInteractionSO(), ("finalDialogue", Dialogue("hide")));
        var timer = Make("Timer");
        var radial = timer.AddComponent<Image>();
        radial.enabled = false;
        Add<Timer>(timer, ("timerImage", radial));
        Add<Reset>(Make("Reset"), ("levelIndex", 1));
    }

    private static void ChapterTwo()
    {
        var music = Chapter(Dialogue("flashback"));
        var manager = Add<ChapterTwoManager>(Make("Chapter Two"), ("level", LevelsEnum.Chapter2), ("volumeFader", music),
            ("cutsceneImage", Make("Cutscene").AddComponent<Image>()));
        Set(manager, "levelDialogues", Add<LevelDialogues>(Make("Level Dialogues"), ("flashbackDialogue", Dialogue("flashback")),
            ("chapterTwoManager", manager)));
        Spot<ClothesInteraction>("Clothes", new ClothesInteractionSO());
    }

    private static void ChapterThree()
    {
        var music = Chapter(Dialogue("monologue"));
        var plate = Spot<PlateInteraction>("Plate", new PlateInteractionSO(), ("door", Make("Door", new Vector3(2, 1, 8))),
            ("doorCamera", Make("Door Camera", active: false)), ("plateFrontDoor", Make("Plate By Door", active: false)),
            ("ss", Make("SS")), ("ss1", Make("SS1")), ("sisterDialogue", Dialogue("sister")));
        Add<ChapterThreeManager>(Make("Chapter Three"), ("level", LevelsEnum.Chapter3), ("volumeFader", music),
            ("innerMonolog", Dialogue("monologue")), ("intText", Game.Find("Plate Prompt").GetComponent<TextMeshProUGUI>()));
    }

    private static void ChapterFour()
    {
        var music = Chapter(Dialogue("chapterfour"));
        Add<ChapterFour>(Make("Chapter Four"), ("level", LevelsEnum.Chapter4), ("volumeFader", music), ("dialogue", Dialogue("chapterfour")));
        Spot<WardrobeInteraction>("Wardrobe", new WardrobeInteractionSO());
    }

    private static void Final()
    {
        Fade();
        DialogueUI(Dialogue("father1"));
        Add<Final>(Make("Final"), ("father1", Dialogue("father1")), ("father2", Dialogue("father2")), ("end", Dialogue("end")),
            ("END", Make("END", active: false)));
    }

    private static void FatherBattle()
    {
        Fade();
        var music = Music();
        Add<LevelManagerBOOS>(Make("Level Manager"), ("level", LevelsEnum.FatherBattle), ("volumeFader", music));
        Box(Make("Floor", new Vector3(0, -0.5f, 100)), new Vector3(30, 1, 400));
        var orientation = Make("Orientation").transform;
        var player = Player();
        Add<BattleWithFather>(player, ("orientation", orientation));
        var camera = Make("Player Camera", new Vector3(0, 1, 0));
        Add<FatherBattleOrientation>(camera, ("orientation", orientation));
        Add<PlayerCameraPosition>(camera, ("playerPosition", player.transform));
        Add<FatherAction>(Box(Make("Father", new Vector3(0, 1, 6)), new Vector3(1, 2, 1), isTrigger: true), ("volumeFader", music));
    }
}
