/*
 * Builds the game's scene in code and offers static helpers through which a caller drives it. The
 * constructor makes plain objects with Make and fills in their components and references. Only at
 * the end does it hand the playable roots to Engine.Load, which makes them live and runs their
 * Awake and then their Start. The clown, strongman and obstacle templates and the AudioSource
 * object are not loaded, so they stay out of the live scene and serve as originals for
 * Instantiate. Afterwards Run and Press advance frames, Touch delivers a trigger contact, and
 * Thrown lists the live copies of the templates.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The game's scene as the editor would load it, with the values that its inspector sets, and the
// host's part: frames, keys and the contacts that the physics would report.
public class Scene
{
    public const float FrameTime = 1f / 30f;

    public ScoreHandler score;
    public MenuHandler menu;
    public ObjectSpawner spawner;
    public GameObject player, background, destroyer;
    public GameObject clown, strongman, obstacle;

    public Scene()
    {
        // Engine state is static, so this clears the live objects, coroutines, pending destroys,
        // time and input left by any earlier Scene before anything new is loaded.
        Engine.Reset();
        var audioSource = Make("AudioSource");
        audioSource.AddComponent<AudioSource>();
        var audio = Make("Audio");
        var audioPlayer = audio.AddComponent<AudioPlayer>();
        // This object is not passed to Engine.Load, so it is never live;
        // FindObjectsOfType<AudioSource> counts only copies made from it.
        audioPlayer.audioSource = audioSource;

        var scoreHandler = Make("ScoreHandler");
        score = scoreHandler.AddComponent<ScoreHandler>();
        score.scoreUI = Make("Score", parent: scoreHandler.transform).AddComponent<Text>();
        score.highScoreUI = Make("HighScore", parent: scoreHandler.transform).AddComponent<Text>();
        score.attachedClowns = new List<GameObject>();

        background = Make("Background");
        background.AddComponent<BackgroundHandler>();
        // Makes two layers of three segments each, at x = -width, 0 and width: Far at -16, 0 and
        // 16, Near at -8, 0 and 8. Far is child 0 and Near is child 1, the indices that the start
        // and the tests read.
        foreach (var (layer, width) in new[] { ("Far", 16f), ("Near", 8f) })
        {
            var parent = Make(layer, parent: background.transform).transform;
            for (int i = -1; i <= 1; i++) Make(layer + " segment", parent: parent, x: i * width);
        }

        var curtains = Make("Menu");
        menu = curtains.AddComponent<MenuHandler>();
        menu.title = Make("Title", parent: curtains.transform, y: 2f).AddComponent<Image>();
        menu.curtain_Left = Make("Curtain Left", parent: curtains.transform, x: -4f).AddComponent<Image>();
        menu.curtain_Right = Make("Curtain Right", parent: curtains.transform, x: 4f).AddComponent<Image>();
        menu.curtainMoveDistance = menu.curtainMoveSpeed = 8f;

        player = Make("Player", "Player", y: -3f);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        player.AddComponent<CircleCollider2D>().offset = new Vector2(0f, 1f);
        var hinge = player.AddComponent<HingeJoint2D>();
        player.AddComponent<PlayerMovement>().moveSpeed = 5f;
        var shoulders = player.AddComponent<StrongmanAttaching>();
        shoulders.joint = hinge;
        shoulders.attachingSound = Clip("catch");
        shoulders.balanceForce = 30f;
        shoulders.audioPlayer = audioPlayer;
        shoulders.scoreHandler = score;
        // As a child of the player, the camera moves with it, and Camera.main finds it as the
        // first live Camera.
        Make("Main Camera", parent: player.transform).AddComponent<Camera>();

        clown = Template("Clown", "Clown");
        strongman = Template("Strongman", "Untagged");
        // Children are added in this order and copies keep it, so index 0 is the Head tagged
        // Clown, 1 is the Body and 2 is the StrongmanTrigger, as the start and the tests use them.
        Make("Head", "Clown", strongman.transform, y: .5f).AddComponent<Collider2D>();
        Make("Body", "Body", strongman.transform).AddComponent<Collider2D>();
        var trigger = Make("StrongmanTrigger", parent: strongman.transform, y: 1f);
        trigger.AddComponent<Collider2D>();
        var attaching = trigger.AddComponent<ObjectAttaching>();
        attaching.joint = trigger.AddComponent<FixedJoint2D>();
        attaching.attachingSound = Clip("stack");
        obstacle = Template("Obstacle", "Obstacle");
        var collision = obstacle.AddComponent<ObjectCollision>();
        collision.collisionForce = 10;
        collision.scoreCollisionMultiplier = 2;
        collision.collisionSound = Clip("knock");

        var thrower = Make("Spawner");
        spawner = thrower.AddComponent<ObjectSpawner>();
        spawner.spawnableObjects = new List<GameObject> { clown, strongman, obstacle };
        spawner.spawnLocation = new Vector2(10f, 2f);
        spawner.spawnLocationVariance = .5f;
        spawner.spawnedObjectForceDirection = new Vector2(1f, .5f);
        spawner.forceDirectionVariance = .1f;
        spawner.forcePower = 4f;
        spawner.torqueVariance = 20f;
        spawner.spawnRate = 15f;
        spawner.spawnRateVariance = 2f;
        spawner.scoreHandler = score;

        destroyer = Make("Destroyer", "Destroyer", y: -12f);
        destroyer.AddComponent<Collider2D>();
        destroyer.AddComponent<ObjectDestroyer>();

        Engine.Load(audio, scoreHandler, background, curtains, player, thrower, destroyer);
    }

    /// <summary>
    /// The parent is set before the position, so the x and y given are world coordinates. Head at y
    /// 0.5 under a strongman at 0 gets a localPosition of 0.5, which its copies keep relative to
    /// wherever they are placed.
    /// </summary>
    static GameObject Make(string name, string tag = "Untagged", Transform parent = null, float x = 0f, float y = 0f)
    {
        var obj = new GameObject(name) { tag = tag };
        obj.transform.parent = parent;
        obj.transform.position = new Vector3(x, y, 0f);
        return obj;
    }

    // A template for the spawner, never live itself.
    static GameObject Template(string name, string tag)
    {
        var obj = Make(name, tag);
        obj.AddComponent<Rigidbody2D>();
        obj.AddComponent<Collider2D>();
        return obj;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name, length = .5f };

    public static void Run(float seconds)
    {
        // Rounding turns seconds into whole frames even when the division lands just off an
        // integer: 0.1 s gives 3 frames, 2.9 s gives 87, and FrameTime itself gives 1.
        for (int i = (int)System.Math.Round(seconds / FrameTime); i > 0; i--) Engine.Frame(FrameTime);
    }

    public static void Press(KeyCode key)
    {
        // The key lasts for this one frame only, since Engine.Frame clears keysDown at its end.
        Input.keysDown.Add(key);
        Engine.Frame(FrameTime);
    }

    // The physics found that other's collider entered the trigger of obj.
    public static void Touch(GameObject obj, GameObject other) => obj.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());

    // The thrown objects in play, by their template's name.
    public static List<GameObject> Thrown(params string[] names) =>
        Object.FindObjectsOfType<Rigidbody2D>().Select(b => b.gameObject).Where(o => names.Any(n => o.name == n + "(Clone)")).ToList();
}
