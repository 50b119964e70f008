/*
 * Drives one scripted run from the closed curtains through a stacked act to quitting, printing the
 * state after each step. It builds one Scene, and local helpers then drive it: Play advances
 * frames one at a time and reports each new throw once, Wait plays whole seconds until a new
 * object of a given kind appears, and Land parks an object just above another. Walk reports the
 * strongman, camera and background after a second of input. Contacts that physics would find are
 * injected with Scene.Touch right after Land. Each check follows a short Play, so that scripts and
 * end-of-frame destruction have run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Plays one short game and tells what a player would see and hear.
var scene = new Scene();
var player = scene.player.transform;
var seen = new HashSet<GameObject>();
void Say(string line) => Console.WriteLine(line);
void Scores() => Say($"  score {scene.score.scoreUI.text}, high score {scene.score.highScoreUI.text}");
void Curtains() => Say($"  title shown: {scene.menu.title.enabled}; curtains at x {scene.menu.curtain_Left.transform.position.x:0.0} and {scene.menu.curtain_Right.transform.position.x:0.0}; time scale {Time.timeScale}");
void Play(float seconds)
{
    // Runs one frame per pass so that a throw is reported in the frame it appears; seen.Add
    // returns false for an object already reported, which filters the list down to new ones.
    for (int i = 0; i < seconds / Scene.FrameTime; i++)
    {
        Scene.Run(Scene.FrameTime);
        foreach (var thrown in Scene.Thrown("Clown", "Strongman", "Obstacle").Where(seen.Add))
        {
            var body = thrown.GetComponent<Rigidbody2D>();
            Say($"  at {Time.time:0.0} s: {thrown.name} thrown from {(Vector2)thrown.transform.position} at velocity {body.velocity}, spin {body.angularVelocity:0.0}");
        }
    }
}
GameObject Wait(string name)
{
    Say($"Throws as they come, until the next {name}:");
    var before = Scene.Thrown(name);
    while (Scene.Thrown(name).Count == before.Count) Play(1f);
    // Except against the earlier list leaves only the throws that appeared during the wait; First
    // takes the earliest of them in the engine's live order.
    return Scene.Thrown(name).Except(before).First();
}
void Land(GameObject thrown, GameObject on)
{
    // Puts the object two units above the target and zeroes its velocity, since each frame moves a
    // body by its velocity and a moving object would drift off before the touch.
    thrown.transform.position = on.transform.position + new Vector3(0f, 2f, 0f);
    thrown.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
}
void Walk(string how)
{
    Play(1f);
    var animator = scene.player.GetComponent<Animator>();
    Say($"Walking right with {how}: strongman at x {player.position.x:0.00}, IsWalking {animator.GetBool("IsWalking")}, VelX {animator.GetFloat("VelX")}; camera at x {Camera.main.transform.position.x:0.00}");
    var layers = Enumerable.Range(0, 2).Select(i => scene.background.transform.GetChild(i));
    Say("  background segments at x " + string.Join("; ", layers.Select(l => $"{l.GetChild(0).position.x}, {l.GetChild(1).position.x}, {l.GetChild(2).position.x}")));
}

Say($"The big top opens; the high score read at start: {scene.score.highScoreUI.text}");
Scene.Press(KeyCode.F1);
Say("F1 resets the high score:");
Scores();
Say("Paused behind the curtains for 5 s:");
Play(5f);
Curtains();
Say($"  thrown while paused: {seen.Count}");
Say("Return starts the show:");
Scene.Press(KeyCode.Return);
Play(1f);
Curtains();
Input.axes["Horizontal"] = 1f;
Walk("the keys");
Input.axes["Horizontal"] = 0f;
Input.acceleration = new Vector3(.25f, 0f, 0f);
Walk("a tilt of 0.25");
Input.acceleration = Vector3.zero;

var strongman = Wait("Strongman");
Land(strongman, scene.player);
Say($"{strongman.name} lands on the strongman's shoulders:");
Scene.Touch(scene.player, strongman.transform.GetChild(0).gameObject);
Play(.1f);
Scores();
var trigger = strongman.transform.GetChild(2).gameObject;
var clown = Wait("Clown");
Land(clown, trigger);
Say($"{clown.name} lands on the held strongman's StrongmanTrigger:");
Scene.Touch(trigger, clown);
Play(.1f);
Scores();
var obstacle = Wait("Obstacle");
Say($"{obstacle.name} knocks the clown:");
Scene.Touch(obstacle, clown);
Play(.1f);
Say($"  clown pushed at velocity {clown.GetComponent<Rigidbody2D>().velocity}; obstacle gone: {obstacle == null}");
Scores();

// At -4 units a second of game time, one second moves the held strongman about 4 units down, from
// 2 above the player to about 2 below.
strongman.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, -4f);
Play(1f);
Say($"The held strongman slides below the hinge; let go: {!scene.player.GetComponent<HingeJoint2D>().enabled}");
Say("It falls into the destroyer, and the clown after it:");
Scene.Touch(scene.destroyer, strongman);
Scene.Touch(scene.destroyer, clown);
// Destroy takes effect only at the end of a frame, so the null checks come after this short play.
Play(.1f);
Say($"  strongman gone: {strongman == null}; clown gone: {clown == null}");
Scores();
Say("Escape pauses:");
Scene.Press(KeyCode.Escape);
Play(.5f);
Curtains();
Scene.Press(KeyCode.Escape);
Say($"Escape again quits; still playing: {Application.isPlaying}");
