/*
 * Checks gameplay rules by starting a scene with Game.Start, feeding scripted input through Do
 * from GameTests, and then asserting on the state of found objects. Each test starts a fresh scene
 * before it reads or changes any object.
 */
using UnityEngine;
using Xunit;
using static GameTests;

/// <summary>The rules the jobs rest on, grouped.</summary>
public class RuleTests
{
    /// <summary>
    /// Heading in degrees from +Z toward +X, so facing -X reads -90.
    /// </summary>
    private static float Yaw(Transform t) => System.MathF.Atan2(t.forward.x, t.forward.z) * 180 / System.MathF.PI;

    /// <summary>
    /// Negated so that a downward forward vector gives a positive angle.
    /// </summary>
    private static float Pitch(Transform t) => -System.MathF.Asin(t.forward.y) * 180 / System.MathF.PI;

    [Fact]
    public void InteractionPromptShowsOnlyWhileThePlayerIsInside()
    {
        Game.Start(4);
        Do("hold W 0.8");
        Assert.True(Game.Find("Wardrobe Prompt").activeSelf);
        Do("hold S 0.8", "press E", "wait 1.1");
        Assert.False(Game.Find("Wardrobe Prompt").activeSelf);
        Assert.Equal(4, Engine.SceneIndex);

        Game.Start(4);
        Do("wait 0.02");
        // With the tag removed, walking in and pressing E must neither show the prompt nor change
        // the scene.
        Game.Find("Player").tag = "Untagged";
        Do("hold W 0.8", "press E", "wait 1.1");
        Assert.False(Game.Find("Wardrobe Prompt").activeSelf);
        Assert.Equal(4, Engine.SceneIndex);
    }

    [Theory]
    [InlineData(0, "Wall", true)]
    [InlineData(6, "Wall", true)]
    [InlineData(6, "Cockroach", false)]
    public void WallIsClimbedUnlessACockroachIsClimbedFromACockroach(int groundLayer, string wallName, bool climbed)
    {
        Game.Start(3);
        Game.Find("Floor").layer = groundLayer;
        Game.Find("Wall").name = wallName;
        var body = Game.Find("Player").GetComponent<Rigidbody>();
        Do("mouse -45 0", "hold W 1");
        // Climbing is detected only by gravity being switched off on the player's body.
        Assert.Equal(climbed, !body.useGravity);
        if (!climbed) return;
        // A climb turns the player to face -X, with a tolerance of 0.05.
        Assert.True((Game.Find("Player").transform.forward - new Vector3(-1, 0, 0)).magnitude < 0.05f);
        Do("press Space", "wait 0.2");
        Assert.True(body.useGravity);
    }

    [Fact]
    public void LookIsHeldWithinItsLimits()
    {
        Game.Start(6);
        var camera = Game.Find("Player Camera").transform;
        Do("mouse 100 100");
        // Angles are rounded to whole degrees so that small float error cannot fail the exact
        // tuple comparison.
        Assert.Equal((-10, -10), ((int)System.MathF.Round(Yaw(camera)), (int)System.MathF.Round(Pitch(camera))));
        Do("mouse -100 -100");
        Assert.Equal((-35, 10), ((int)System.MathF.Round(Yaw(camera)), (int)System.MathF.Round(Pitch(camera))));

        Game.Start(3);
        camera = Game.Find("Player Camera").transform;
        var look = camera.GetComponent<PlayerCameraRotation>();
        Do("mouse 10 10");
        look.ResetRotation();
        Assert.True((camera.forward - Vector3.forward).magnitude < 1e-3f);
        // With zero sensitivity, further mouse movement must leave the camera facing +Z.
        look.UpdateSensitivity(0, 0);
        Do("mouse 10 10");
        Assert.True((camera.forward - Vector3.forward).magnitude < 1e-3f);
    }

    [Fact]
    public void VolumeFadesEndSilentAndStoppedOrFullAndPlaying()
    {
        Game.Start(3);
        var fader = Game.Find("Music").GetComponent<VolumeFader>();
        var music = Game.Find("Music").GetComponent<AudioSource>();
        Do("wait 1");
        fader.FadeOut(0.2f);
        Do("wait 0.3");
        // Exact float equality means a fade must end on exactly 0 or 1, with playback stopped
        // after a fade out and running after a fade in.
        Assert.Equal((0f, false), (music.volume, music.isPlaying));
        fader.FadeIn(0.2f);
        Do("wait 0.3");
        Assert.Equal((1f, true), (music.volume, music.isPlaying));
    }
}
