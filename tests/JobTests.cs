/*
 * Plays the scene through the game's scripts and checks component state, scores, saved preferences
 * and live sound copies. xUnit builds a new JobTests for each test, so each test gets a fresh
 * Scene after PlayerPrefs has been pointed at a temporary file holding a high score of 7. The
 * helpers start the show, count live throws and sounds, pick a strongman's parts by child index,
 * copy templates above the player and pad the score list. Time passes only through Scene.Run and
 * Scene.Press, and contacts come only from Scene.Touch.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is static, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the scene that the start builds, through the game's scripts.
public class JobTests
{
    readonly Scene scene;

    public JobTests()
    {
        // The file is written before the Scene exists, so the scripts see a saved high score of 7
        // when they start. Each test rewrites it, so a high score saved by one test does not carry
        // into the next.
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "circus-tests.txt");
        PlayerPrefs.SetInt("HighScore", 7);
        scene = new Scene();
    }

    static void Play()
    {
        Scene.Press(KeyCode.Return);
        Scene.Run(1f);
    }

    static int Thrown() => Scene.Thrown("Clown", "Strongman", "Obstacle").Count;
    static int Sounds() => Object.FindObjectsOfType<AudioSource>().Length;
    static Rigidbody2D Body(GameObject obj) => obj.GetComponent<Rigidbody2D>();
    static GameObject Part(GameObject strongman, int index) => strongman.transform.GetChild(index).gameObject;
    /// <summary>
    /// A y of 2 puts the copy above the player's hinge and 0.5 puts it below, the two cases that
    /// the shoulder tests compare.
    /// </summary>
    GameObject Throw(GameObject template, float y) => Object.Instantiate(template, scene.player.transform.position + new Vector3(0f, y, 0f), Quaternion.identity);
    HingeJoint2D Hinge => scene.player.GetComponent<HingeJoint2D>();
    /// <summary>
    /// Adds placeholder objects that are never loaded; the tests expect the score to equal this
    /// list's length, so Hold(8) gives 8.
    /// </summary>
    void Hold(int performers) => scene.score.attachedClowns.AddRange(Enumerable.Range(0, performers).Select(i => new GameObject("performer")));

    [Fact]
    public void MenuStartsPausedAClickOpensCancelClosesFasterReturnWaitsThenQuits()
    {
        var left = scene.menu.curtain_Left.transform;
        Scene.Run(1f);
        Assert.Equal((0f, true, -4f), (Time.timeScale, scene.menu.title.enabled, left.position.x));
        // A mouse button set directly is cleared at the end of the first frame, so this is a
        // single click.
        Input.mouseButtons.Add(0);
        Scene.Run(.5f);
        Assert.Equal((1f, false), (Time.timeScale, scene.menu.title.enabled));
        // With a speed and distance of 8, the left curtain goes from -4 toward -12 at 8 units a
        // second. After half a second it is expected near -8, and after 1.1 s it has stopped at
        // -12.
        Assert.InRange(left.position.x, -11f, -5f);
        Scene.Run(.6f);
        Assert.Equal((-12f, 12f), (left.position.x, scene.menu.curtain_Right.transform.position.x));
        Scene.Press(KeyCode.Escape);
        Scene.Press(KeyCode.Return);
        Assert.Equal((1f, true), (Time.timeScale, scene.menu.title.enabled));
        Scene.Run(.2f);
        Assert.Equal((0f, -4f), (Time.timeScale, left.position.x));
        Scene.Press(KeyCode.Escape);
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void WalkingFollowsKeysElseTiltNeverVertically()
    {
        var body = Body(scene.player);
        var animator = scene.player.GetComponent<Animator>();
        Play();
        Input.axes["Horizontal"] = -1f;
        Input.acceleration = new Vector3(.5f, .3f, 0f);
        Scene.Run(1f);
        // The keys win over the tilt: an axis of -1 at a moveSpeed of 5 is expected to give -5,
        // and the tilt's vertical part never moves the strongman.
        Assert.Equal((-5f, 0f, true, -5f), (body.velocity.x, body.velocity.y, animator.GetBool("IsWalking"), animator.GetFloat("VelX")));
        Input.axes["Horizontal"] = 0f;
        Scene.Run(.1f);
        Assert.Equal((10f, 0f, 10f), (body.velocity.x, body.velocity.y, animator.GetFloat("VelX")));
        Input.acceleration = Vector3.zero;
        Scene.Run(.1f);
        Assert.Equal((0f, 0f, false), (body.velocity.x, body.velocity.y, animator.GetBool("IsWalking")));
    }

    [Fact]
    public void ThrowsComeAfterThreeSecondsThenEveryFifteenTowardTheMiddle()
    {
        scene.spawner.spawnLocationVariance = scene.spawner.forceDirectionVariance = scene.spawner.spawnRateVariance = 0f;
        Scene.Run(5f);
        Scene.Press(KeyCode.Return);
        Scene.Run(2.9f);
        Assert.Equal(0, Thrown());
        Scene.Run(.2f);
        var body = Body(Scene.Thrown("Clown", "Strongman", "Obstacle").Single());
        var side = Math.Sign(body.transform.position.x);
        // The throw is expected to head toward the middle: forceDirection (1, 0.5) times a
        // forcePower of 4 gives (4, 2), with x flipped against the side the throw came from.
        Assert.Equal((-side * 4f, 2f), (body.velocity.x, body.velocity.y));
        Assert.NotEqual(0f, body.angularVelocity);
        Scene.Run(14.7f);
        Assert.Equal(1, Thrown());
        // The first throw came about 3 s after Return. At 17.8 s there is still only one, and by
        // 18.2 s there is a second, 15 s after the first.
        Scene.Run(.4f);
        Assert.Equal(2, Thrown());
    }

    [Theory]
    [InlineData(true, 2)]
    [InlineData(false, 1)]
    public void ThrowIntervalFallsWithScoreToOneSecondOnlyWithScoreHandler(bool withScoreHandler, int thrown)
    {
        if (!withScoreHandler) scene.spawner.scoreHandler = null;
        scene.spawner.spawnRateVariance = 0f;
        // Twenty placeholder performers raise the score. With the handler, a second throw is
        // expected within 1.1 s of the first; without it, none is.
        Hold(20);
        Scene.Press(KeyCode.Return);
        Scene.Run(3.1f);
        Assert.Equal(1, Thrown());
        Scene.Run(1.1f);
        Assert.Equal(thrown, Thrown());
    }

    [Fact]
    public void ShouldersCatchAClownPartAboveTheHingeBalanceItAndLetItGoBelow()
    {
        Play();
        var strongman = Throw(scene.strongman, 2f);
        Scene.Touch(scene.player, Part(strongman, 0));
        Scene.Run(.1f);
        Assert.Equal((true, Body(strongman)), (Hinge.enabled, Hinge.connectedBody));
        Assert.Equal(("1", strongman, 1), (scene.score.scoreUI.text, scene.score.attachedClowns.Single(), Sounds()));
        Input.axes["Horizontal"] = 1f;
        Scene.Run(.1f);
        // Walking right is expected to push the held strongman left, against the walk.
        Assert.True(Body(strongman).velocity.x < 0f);
        strongman.transform.position = scene.player.transform.position + new Vector3(0f, .5f, 0f);
        Scene.Run(.1f);
        // At 0.5 above the player the strongman is below the hinge, so the joint is expected to
        // let go.
        Assert.False(Hinge.enabled);
        strongman.transform.position += new Vector3(0f, 2f, 0f);
        Scene.Touch(scene.player, Part(strongman, 0));
        Scene.Run(.1f);
        Assert.Equal("1", scene.score.scoreUI.text);
        Scene.Touch(scene.destroyer, strongman);
        Scene.Run(.1f);
        Assert.False(Hinge.enabled);
    }

    [Fact]
    public void ShouldersRefuseOtherTagsAClownBelowTheHingeAndASecondClown()
    {
        Play();
        Scene.Touch(scene.player, Part(Throw(scene.strongman, 2f), 1));
        Scene.Touch(scene.player, Throw(scene.clown, .5f));
        Assert.False(Hinge.enabled);
        var clown = Throw(scene.clown, 2f);
        Scene.Touch(scene.player, clown);
        Scene.Touch(scene.player, Throw(scene.clown, 2f));
        Assert.Equal((Body(clown), clown), (Hinge.connectedBody, scene.score.attachedClowns.Single()));
    }

    [Fact]
    public void StrongmanTriggerHoldsTheFirstPerformerAndCountsItself()
    {
        Play();
        var trigger = Part(Throw(scene.strongman, 2f), 2);
        var joint = trigger.GetComponent<FixedJoint2D>();
        foreach (var other in new[] { scene.destroyer, scene.player, Throw(scene.obstacle, 3f) }) Scene.Touch(trigger, other);
        Assert.False(joint.enabled);
        var clown = Throw(scene.clown, 3f);
        Scene.Touch(trigger, clown);
        Scene.Touch(trigger, Throw(scene.clown, 3f));
        Scene.Run(.1f);
        Assert.Equal((true, Body(clown)), (joint.enabled, joint.connectedBody));
        // The score counts the trigger itself in attachedClowns, not the clown that it holds.
        Assert.Equal(("1", trigger, 1), (scene.score.scoreUI.text, scene.score.attachedClowns.Single(), Sounds()));
    }

    [Fact]
    public void ObstacleKnocksAPerformerAlongItsFlightHarderAsTheScoreGrowsThenIsGone()
    {
        Play();
        Hold(5);
        Scene.Run(.1f);
        var obstacle = Throw(scene.obstacle, 3f);
        Body(obstacle).velocity = new Vector2(3f, 4f);
        var clown = Throw(scene.clown, 2f);
        Scene.Touch(obstacle, clown);
        // The push has length 20 along the obstacle's flight: (3, 4) has length 5, so its
        // direction is (0.6, 0.8), and 20 times that is (12, 16).
        Assert.Equal((12f, 16f, 1), (Body(clown).velocity.x, Body(clown).velocity.y, Sounds()));
        Scene.Run(.1f);
        Assert.True(obstacle == null);
        var strongman = Throw(scene.strongman, 2f);
        obstacle = Throw(scene.obstacle, 3f);
        Body(obstacle).velocity = new Vector2(0f, -1f);
        // The Body child has no Rigidbody2D, so its collider's attachedRigidbody is found on the
        // strongman, which takes the push straight down.
        Scene.Touch(obstacle, Part(strongman, 1));
        Assert.Equal(-20f, Body(strongman).velocity.y);
    }

    [Fact]
    public void DestroyerRemovesWhatEntersWithItsChildrenAndSoFromTheScore()
    {
        Play();
        var strongman = Throw(scene.strongman, 2f);
        Scene.Touch(scene.player, Part(strongman, 0));
        Scene.Touch(Part(strongman, 2), Throw(scene.clown, 3f));
        Scene.Run(.1f);
        Assert.Equal("2", scene.score.scoreUI.text);
        Scene.Touch(scene.destroyer, strongman);
        Scene.Run(.1f);
        // Destroying the strongman also removes its StrongmanTrigger child. With both gone the
        // score drops from 2 to 0, while the high score of 7 stays.
        Assert.True(strongman == null && Part(strongman, 2) == null);
        Assert.Equal(("0", "7"), (scene.score.scoreUI.text, scene.score.highScoreUI.text));
    }

    [Fact]
    public void HighScoreIsReadShownAndSavedWhenPassed()
    {
        Assert.Equal("7", scene.score.highScoreUI.text);
        Play();
        Hold(8);
        Scene.Run(.1f);
        // A score of 8 passes the saved 7, so it is shown and saved as the new high score.
        Assert.Equal(("8", "8", 8), (scene.score.scoreUI.text, scene.score.highScoreUI.text, PlayerPrefs.GetInt("HighScore")));
    }

    [Fact]
    public void F1ResetsTheShownAndSavedHighScoreSoALaterScoreCounts()
    {
        Play();
        Scene.Press(KeyCode.F1);
        Assert.Equal(("0", 0), (scene.score.highScoreUI.text, PlayerPrefs.GetInt("HighScore")));
        Hold(3);
        Scene.Run(.1f);
        Assert.Equal(("3", 3), (scene.score.highScoreUI.text, PlayerPrefs.GetInt("HighScore")));
    }

    [Fact]
    public void BackgroundSegmentsWrapAroundTheCameraBothWays()
    {
        Play();
        foreach (var axis in new[] { 1f, -1f })
        {
            Input.axes["Horizontal"] = axis;
            Scene.Run(8f);
            foreach (var (layer, width) in new[] { (0, 16f), (1, 8f) })
            {
                var segments = scene.background.transform.GetChild(layer);
                var x = Enumerable.Range(0, 3).Select(i => segments.GetChild(i).position.x).Order().ToArray();
                Assert.Equal((width, width), (x[1] - x[0], x[2] - x[1]));
                // After 8 s of walking each way at 5 units a second, 40 units, each layer's
                // segments are expected to stay one width apart, with the middle one within half a
                // width of the camera.
                Assert.InRange(x[1] - Camera.main.transform.position.x, -width / 2, width / 2);
            }
        }
    }

    [Fact]
    public void EachSoundPlaysOnItsOwnCopyAtItsVolumeUntilTheClipEnds()
    {
        var console = new StringWriter();
        var before = Console.Out;
        Console.SetOut(console);
        var audio = GameObject.Find("Audio").GetComponent<AudioPlayer>();
        Play();
        audio.PlaySoundEffect(new AudioClip { name = "drum", length = 1f }, .7f);
        audio.PlaySoundEffect(new AudioClip { name = "horn", length = .5f }, .2f);
        Console.SetOut(before);
        Assert.Equal($"  sound: drum at volume {.7f}\n  sound: horn at volume {.2f}\n", console.ToString());
        Assert.Equal(2, Sounds());
        Scene.Run(.7f);
        // The 1 s drum outlasts the 0.5 s horn, so after 0.7 s only the drum's copy is expected,
        // and after 1.1 s none.
        Assert.Equal(1, Sounds());
        Scene.Run(.4f);
        Assert.Equal(0, Sounds());
    }
}
