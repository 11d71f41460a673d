/*
 * Plays each scene of the game from its start through text commands (waits, clicks, hovers, key
 * presses and holds, mouse moves and context-menu calls), then checks what the scene shows: texts,
 * visibility, colours, audio, physics and the scene it moves on to. Every test begins with
 * Game.Start on a scene index, and the helpers below look objects up by name through Game.Find
 * each time they are called. Tests that call Game.Start twice look their objects up again after
 * the second call. Assertions that use ranges check a fade, a volume or a countdown part way
 * through, not at its end value. The scene indices asserted give the expected order: 0 to 1, 1 to
 * 2, 2 to 3, 3 to 4, 4 to 6 and 6 to 5.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, as Unity's is.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job played through the scenes as Host/ lays them out, with its commands.</summary>
public class GameTests
{
    /// <summary>Plays commands as the host does; each must be understood.</summary>
    internal static void Do(params string[] commands)
    {
        // A reply equal to Game.Commands counts as not understood, so a misspelt command fails the
        // test at once instead of being skipped.
        foreach (var command in commands) Assert.NotEqual(Game.Commands, Game.Do(command));
    }

    /// <summary>
    /// Takes the first component of type T on the named object, or null from the stub's
    /// GetComponent when it has none.
    /// </summary>
    private static T Get<T>(string name) => Game.Find(name).GetComponent<T>();

    private static string Text(string name) => Get<TextMeshProUGUI>(name).text;

    /// <summary>
    /// Uses activeInHierarchy, so an object under an inactive parent counts as hidden even when its
    /// own flag is on.
    /// </summary>
    private static bool Shown(string name) => Game.Find(name).activeInHierarchy;

    private static bool CanMove => LevelManager.Instance.CanMove;

    /// <summary>
    /// A distance of 0.05 between unit directions such as forward allows about three degrees of
    /// error (2 × sin(θ/2) = 0.05 gives θ ≈ 2.9°).
    /// </summary>
    private static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.05f, $"{actual} is not {expected}");

    [Fact]
    public void MenuFadesInStartsTheGameAndQuits()
    {
        Game.Start(0);
        var fade = Get<Image>("Fade");
        var music = Get<AudioSource>("Music");
        Do("wait 1");
        Assert.InRange(fade.color.a, 0.3f, 0.7f);
        Assert.True(music.isPlaying);
        Assert.InRange(music.volume, 0.2f, 0.5f);
        // From the click, the fade must be full within 1.2 seconds and the scene must change
        // within 1.2 + 2.4 = 3.6 seconds.
        Do("wait 1", "click Start", "wait 1.2");
        Assert.Equal(1, fade.color.a);
        Assert.True(music.volume < 0.95f);
        Do("wait 2.4");
        Assert.Equal(1, Engine.SceneIndex);

        // A fresh menu, so Quit is tested apart from the Start click above.
        Game.Start(0);
        Do("click Quit");
        Assert.True(Engine.Quit);
    }

    [Fact]
    public void HoveringAButtonShowsTheHandAndTheHighlight()
    {
        Game.Start(0);
        var button = Get<Button>("Start");
        Do("hover Start");
        Assert.Equal("Hand Mouse", Cursor.texture.name);
        Assert.Equal(button.colors.highlightedColor, button.targetGraphic.color);
        Do("leave Start");
        Assert.Null(Cursor.texture);
        Assert.Equal(button.colors.normalColor, button.targetGraphic.color);
    }

    [Fact]
    public void DialogueShowsEachLineWithItsSpeakerAndStyle()
    {
        Game.Start(3);
        var finished = new List<DialogueTextSO>();
        // The event hands back the dialogue object itself, and exactly one call is expected once
        // all three lines are clicked through.
        DialogueManager.OnDialogueFinished += finished.Add;
        var dialogue = new DialogueTextSO
        {
            DialogueTexts = new List<DialogueText>
            {
                new DialogueText { Person = Person.Mother, PersonTexts = new[] { new PersonText { ParagraphText = "One" }, new PersonText { ParagraphText = "Two", UseCursive = true } } },
                new DialogueText { Person = Person.Sister, PersonTexts = new[] { new PersonText { ParagraphText = "Three" } } },
            }
        };
        DialogueManager.OnShowDialogueText(dialogue);
        // One click per line, each line checked before the click that moves on; UseCursive on
        // Mother's second line is what makes it italic.
        foreach (var (speaker, line, style) in new[] { ("Mother", "One", FontStyles.Normal), ("Mother", "Two", FontStyles.Italic), ("Sister", "Three", FontStyles.Normal) })
        {
            Assert.True(DialogueManager.IsDialogueActive);
            Assert.Equal((speaker, line, style), (Text("Speaker"), Text("Line"), Get<TextMeshProUGUI>("Line").fontStyle));
            Do("click Dialogue");
        }
        Assert.False(Shown("Dialogue Box"));
        Assert.False(DialogueManager.IsDialogueActive);
        Assert.Same(dialogue, Assert.Single(finished));

        // The empty-dialogue warning is written to standard output, so it is captured here, and
        // the old writer is put back in finally even if the call throws.
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { DialogueManager.OnShowDialogueText(new DialogueTextSO { DialogueTexts = new List<DialogueText>() }); }
        finally { Console.SetOut(console); }
        Assert.Contains("Dialogue is empty", log.ToString());
        Assert.False(Shown("Dialogue Box"));
    }

    [Fact]
    public void ChapterOneWakesExploresMeetsMotherAndHides()
    {
        Game.Start(1);
        // The manager's freeTime is set to 1 before any time passes, and the wait 1.1 after waking
        // below is sized to it.
        Scenes.Set(Get<ChapterOneManager>("Chapter One"), "freeTime", 1f);
        Do("wait 1.2");
        Assert.Equal("Wake-up dialogue, line 1.", Text("Line"));
        // E does nothing before the wake-up prompt.
        Do("press E", "click Dialogue", "click Dialogue");
        Assert.True(Shown("Bed Camera"));
        Assert.True(Shown("Wake Up Prompt"));
        Assert.Equal("Press E to wake up from the bed.", Text("Wake Up Prompt"));
        Do("press E");
        Assert.False(Shown("Bed Camera"));
        Assert.True(CanMove);
        Assert.Equal("Explore the room.", Text("Task"));
        Do("wait 1.1");
        Assert.True(Shown("Mom Camera"));
        Assert.Equal("Mother dialogue, line 1.", Text("Line"));
        Do("wait 1");
        Near(Vector3.right, Game.Find("Door").transform.forward);
        Do("click Dialogue", "click Dialogue", "click Dialogue");
        Assert.Equal("Hide from your mother!", Text("Task"));
        Assert.Equal("Press [E] to hide.", Text("Hide Prompt"));
        // At the walking cap of 5 units a second checked in PlayerWalks, 0.8 seconds of W covers
        // at most 4 units.
        Do("hold W 0.8", "press E", "wait 1.1");
        Assert.Equal(1, Get<Image>("Fade").color.a);
        Assert.Equal("Hide dialogue, line 1.", Text("Line"));
        Do("click Dialogue");
        Assert.Equal(2, Engine.SceneIndex);
    }

    [Fact]
    public void ChapterTwoPlaysTheFlashbackThenClothes()
    {
        Game.Start(2);
        var cutscene = Get<Image>("Cutscene");
        Do("wait 1.2");
        // Movement stays locked while the flashback is read and comes back with its last click.
        Assert.False(CanMove);
        Assert.Equal("Flashback dialogue, line 1.", Text("Line"));
        Do("click Dialogue", "click Dialogue");
        Assert.Equal("Help your mother with clothes.", Text("Task"));
        Assert.Equal("Press [E] to help your mother.", Text("Clothes Prompt"));
        Assert.True(CanMove);
        Do("wait 1");
        Assert.InRange(cutscene.color.a, 0.4f, 0.6f);
        Do("wait 0.3", "hold W 0.8");
        Assert.False(cutscene.enabled);
        Do("press E", "wait 1.1");
        Assert.Equal(3, Engine.SceneIndex);
    }

    [Fact]
    public void ChapterThreePlaysTheMonologueThenThePlateAndTheSister()
    {
        Game.Start(3);
        // Interaction is off until the monologue ends: no prompt at the plate, and E does nothing.
        Do("hold W 0.8", "press E");
        Assert.False(Shown("Plate Prompt"));
        Assert.False(Shown("Plate By Door"));
        // S held as long as W returns the player towards where it began, away from the plate,
        // before the long wait in which the monologue starts.
        Do("hold S 0.8", "wait 18");
        Assert.True(CanMove);
        Do("wait 0.5");
        Assert.False(CanMove);
        Assert.Equal(("Inner monologue, line 1.", FontStyles.Italic), (Text("Line"), Get<TextMeshProUGUI>("Line").fontStyle));
        Do("click Dialogue", "click Dialogue");
        Assert.Equal("[E] to move the plate.", Text("Plate Prompt"));
        Assert.Equal("Find and move the plate.", Text("Task"));
        Do("hold W 0.8", "press E");
        Assert.True(Shown("Plate By Door"));
        Assert.True(Shown("Door Camera"));
        Do("wait 1.1");
        Near(Vector3.right, Game.Find("Door").transform.forward);
        Assert.Equal("Sister dialogue, line 1.", Text("Line"));
        Do("click Dialogue", "click Dialogue", "wait 1.1");
        Assert.Equal(4, Engine.SceneIndex);
    }

    [Fact]
    public void ChapterFourTalksOnBlackThenOpensTheWardrobe()
    {
        Game.Start(4);
        var fade = Get<Image>("Fade");
        Do("wait 0.6");
        Assert.Equal("Chapter four dialogue, line 1.", Text("Line"));
        // The first line is read while the screen is still fully black; the fade image is disabled
        // only after the click and 1.6 seconds more.
        Assert.Equal(1, fade.color.a);
        Assert.True(Get<AudioSource>("Music").isPlaying);
        Do("click Dialogue", "wait 1.6");
        Assert.False(fade.enabled);
        Assert.Equal("Put on some clothes.", Text("Task"));
        Assert.True(CanMove);
        Do("hold W 0.8");
        Assert.True(Shown("Wardrobe Prompt"));
        Assert.Equal("Press E to open wardrobe", Text("Wardrobe Prompt"));
        Do("press E", "wait 1.1");
        // Chapter four leads to scene 6, the battle, and the battle test then expects 6 to lead to
        // 5.
        Assert.Equal(6, Engine.SceneIndex);
    }

    [Fact]
    public void FatherBattlePushesThePlayerToTheFather()
    {
        Game.Start(6);
        var body = Get<Rigidbody>("Player");
        var music = Get<AudioSource>("Music");
        Do("wait 0.5");
        float speed = body.linearVelocity.z;
        // Half a second in, the player is already being driven forward along z at more than 2
        // units a second.
        Assert.True(speed > 2);
        // The push back is an impulse on the frame the key goes down: two frames gain 0.2 less 2.
        Do("press S", "wait 0.02");
        // Hence a change of about -1.8, with 0.05 either side for frame timing.
        Assert.InRange(body.linearVelocity.z - speed, -1.85f, -1.75f);
        Do("wait 2.5");
        Assert.Equal(1, Get<Image>("Fade").color.a);
        // At 3 seconds the screen is black but the scene has not changed yet; the change must come
        // within the next 2.5.
        Assert.Equal(6, Engine.SceneIndex);
        Do("wait 2.5");
        Assert.Equal(5, Engine.SceneIndex);
        Assert.True(music.volume < 1);
    }

    [Fact]
    public void FinalPlaysTheFatherDialoguesAndShowsTheEnd()
    {
        Game.Start(5);
        Do("wait 1.6");
        Assert.Equal("Father dialogue 1, line 1.", Text("Line"));
        Do("click Dialogue", "wait 1.1");
        Assert.Equal(1, Get<Image>("Fade").color.a);
        Assert.Equal("Father dialogue 2, line 1.", Text("Line"));
        Do("click Dialogue", "click Dialogue");
        // The second father dialogue has two lines; after them the box closes, and the end
        // dialogue opens on its own within half a second.
        Assert.False(Shown("Dialogue Box"));
        Do("wait 0.5");
        Assert.Equal("End dialogue, line 1.", Text("Line"));
        Do("click Dialogue");
        Assert.True(Shown("END"));
    }

    [Fact]
    public void PlayerWalksJumpsAndLooksOnlyWhenItCanMove()
    {
        Game.Start(1);
        var player = Game.Find("Player").transform;
        var camera = Game.Find("Player Camera").transform;
        Do("hold W 0.5", "press Space", "mouse 20 20");
        // Scene 1 opens with movement locked, so the walk, the jump and the look leave the player
        // at (0, 1, 0) and the camera facing forward.
        Near(new Vector3(0, 1, 0), player.position);
        Near(Vector3.forward, camera.forward);

        Game.Start(3);
        player = Game.Find("Player").transform;
        camera = Game.Find("Player Camera").transform;
        var body = player.GetComponent<Rigidbody>();
        Do("hold W 1");
        Assert.True(player.position.z > 2);
        // Only the horizontal part of the velocity is capped at 5; the 0.001 margin allows for
        // float rounding.
        Assert.True(new Vector3(body.linearVelocity.x, 0, body.linearVelocity.z).magnitude <= 5.001f);
        Near(player.position, camera.position);
        Do("press Space");
        Assert.True(body.linearVelocity.y > 4);
        Do("hold Space 0.3");
        // Gravity alone removes about 2.9 of upward speed in 0.3 seconds (9.81 × 0.3), so holding
        // Space must not keep the jump going.
        Assert.True(body.linearVelocity.y < 3);
        Do("mouse 45 0");
        // A mouse move of 45 must turn the orientation a quarter turn to the right, which is 2
        // degrees per unit.
        Near(Vector3.right, Game.Find("Orientation").transform.forward);
        Do("mouse 0 100");
        // Ending at straight up after a large vertical move shows the pitch stops at the vertical
        // instead of carrying on over.
        Near(Vector3.up, camera.forward);
    }

    [Fact]
    public void TimerEmptiesAndRestartsThePrologueUnlessEnded()
    {
        Game.Start(1);
        var timer = Game.Find("Timer");
        var image = timer.GetComponent<Image>();
        // Runs the Start Timer context-menu item on the Timer object, then checks the image part
        // way through its fade-in.
        Do("menu Timer Start Timer", "wait 1");
        Assert.True(image.enabled);
        Assert.InRange(image.color.a, 0.4f, 0.6f);
        Do("wait 3");
        Assert.InRange(image.fillAmount, 0.4f, 0.8f);
        Do("wait 2.6");
        // Running out reloads scene 1, so a new Timer object is found while the scene index stays
        // 1.
        Assert.NotSame(timer, Game.Find("Timer"));
        Assert.Equal(1, Engine.SceneIndex);

        // Looked up again, since the reload replaced the Timer object.
        image = Get<Image>("Timer");
        Do("menu Timer Start Timer", "wait 3");
        // Ending the timer must freeze the fill where it stands and disable the image within the
        // next 3 seconds.
        Timer.OnEndTimer();
        float fill = image.fillAmount;
        Do("wait 3");
        Assert.False(image.enabled);
        Assert.Equal(fill, image.fillAmount);

        // Ended during its fade-in, the countdown never starts.
        Do("menu Timer Start Timer", "wait 1");
        Timer.OnEndTimer();
        Do("wait 2.5");
        Assert.False(image.enabled);
        Assert.Equal(fill, image.fillAmount);
    }
}
