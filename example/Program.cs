// The start: does the engine's part. It builds the stage in code as its scene would hold it,
// holds the keys typed on standard input for some frames and prints what a player would see.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Pathfinding;
using UnityEngine;
using UnityEngine.SceneManagement;

// Reads key lines from standard input, plays each as frames of the stage built for "Stage1", and
// prints the resulting state, until input runs out or Application.Quit fires. Stage.Load installs
// Build as the scene hook and loads the scene. Play parses a line, holds its keys through
// Input.Hold and advances Engine.Step once per frame. Show then reads each active object's
// transform, PlayerController and Animator parameters. The quit flag is checked only before each
// read, so the frame that quits is still printed.
bool quit = false;
Application.quitting += () => quit = true;
Stage.Load("Stage1");
string line;
// ReadLine gives null at the end of input, which ends the loop just as quitting does.
while (!quit && (line = Console.ReadLine()) != null)
{
    // A line that can't be parsed runs no frames and prints no state, so the scene is unchanged.
    if (!Stage.Play(line))
    {
        Console.WriteLine($"Can't read \"{line}\": give key names (RightArrow, LeftArrow, UpArrow, DownArrow, Space) and a frame count, or exit");
        continue;
    }
    Console.Write(Stage.Show());
}
// Tells a quit apart from plain end of input, which prints nothing more.
if (quit)
{
    Console.WriteLine("Application.Quit: the game ends");
}

public static class Stage
{
    /// <summary>
    /// The hunter's detectLayer mask is 1 &lt;&lt; 8 = 256, and BoxCast matches a collider only
    /// when its object's layer bit is in the mask, so a wall must have this layer to be sensed.
    /// </summary>
    public const int WallLayer = 8;
    /// <summary>
    /// Name of the last scene built; Build sets it, and Show and the tests read it.
    /// </summary>
    public static string scene;

    public static void Load(string sceneName)
    {
        // Because LoadScene always calls this hook, any later LoadScene, including one made from
        // game code, rebuilds the scene through Build with the new name.
        SceneManager.sceneLoaded = Build;
        SceneManager.LoadScene(sceneName);
    }

    /// <summary>
    /// Holds the line's keys for its frame count (default 1), pressed down on the first frame;
    /// the word exit clicks the exit button first. False, and nothing done, if it can't be read.
    /// </summary>
    public static bool Play(string line)
    {
        List<string> words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
        int frames = 1;
        // A trailing integer is the frame count: "RightArrow 10" gives 10 frames with words
        // ["RightArrow"], and "60" alone gives 60 frames with no keys.
        if (words.Count > 0 && int.TryParse(words[^1], out int count))
        {
            frames = count;
            words.RemoveAt(words.Count - 1);
        }
        // exit counts only as the sole word besides the count, so "exit 45" works, while "exit
        // Space" fails because exit is not a KeyCode name.
        bool exit = words.SequenceEqual(new[] { "exit" });
        // A count of 0 is accepted and runs no frame. An empty line leaves words empty, so All is
        // true and one frame runs with no key held.
        if (frames < 0 || (!exit && !words.All(w => Enum.IsDefined(typeof(KeyCode), w))))
        {
            return false;
        }
        if (exit)
        {
            // First(e => e) uses Object's bool conversion, so it picks the first object whose Exit
            // is present and not destroyed. It throws InvalidOperationException if there is none.
            Engine.objects.Select(o => o.GetComponent<Exit>()).First(e => e).Escape();
        }
        // The keys count as down only in the first Step, because each Step ends with
        // Input.EndFrame clearing the down set.
        Input.Hold(exit ? new KeyCode[0] : words.Select(Enum.Parse<KeyCode>));
        for (int i = 0; i < frames; i++)
        {
            Engine.Step();
        }
        // Releases every key, so frames stepped outside Play, as some tests do, see no input left
        // over from the last line.
        Input.Hold(new KeyCode[0]);
        return true;
    }

    public static string Show()
    {
        // Time.time is frameCount × 0.02, so after 50 frames the header reads "1.00 s".
        var text = new StringBuilder($"{Time.time:0.00} s, scene {scene}\n");
        // Inactive objects, such as the hidden Sound or unlit battery icons, are left out.
        foreach (GameObject obj in Engine.objects.Where(o => o.activeSelf))
        {
            Vector3 position = obj.transform.position;
            // A negative localScale.x prints as left; zero or positive prints as right.
            text.Append($"  {obj.name} ({position.x:0.00}, {position.y:0.00}) facing {(obj.transform.localScale.x < 0 ? "left" : "right")}");
            PlayerController player = obj.GetComponent<PlayerController>();
            if (player)
            {
                text.Append($", life {player.life}, charge {player.SA.batteryCharge}, {(player.inmune ? "immune" : "not immune")}, sprite {(player.spRenderer.enabled ? "shows" : "hidden")}");
            }
            Animator anim = obj.GetComponent<Animator>();
            if (anim)
            {
                // Only parameters that are currently true are listed.
                text.Append(string.Concat(anim.parameters.Where(p => p.Value).Select(p => $", {p.Key}")));
            }
            text.AppendLine();
        }
        return text.ToString();
    }

    private static void Build(string sceneName)
    {
        scene = sceneName;
        Console.WriteLine($"Scene {sceneName} loaded");
        // Made without a box, so it takes no part in overlap checks. SceneChange and Exit share
        // this one Animator.
        Animator transition = Make("Transition", 0, 0, solid: false).AddComponent<Animator>();

        // Made before the player, so that its own Start hides it before the player's runs.
        GameObject soundObj = Make("Sound", 0, 0, "Sound");
        // Widens the box to 6 by 6, around the transform, against the default 1 by 1.
        soundObj.GetComponent<BoxCollider2D>().size = new Vector2(6, 6);
        soundObj.AddComponent<AnimChargeScrp>().anim = soundObj.AddComponent<Animator>();

        GameObject player = Make("Player", 0, 0);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Movement>();
        player.AddComponent<CheckPntDtc>();
        player.AddComponent<SceneChange>().transition = transition;
        SoundHability sound = player.AddComponent<SoundHability>();
        sound.soundKey = KeyCode.Space;
        sound.soundObj = soundObj;
        sound.batteryObjArray = new GameObject[3];
        for (int i = 0; i < sound.batteryObjArray.Length; i++)
        {
            // The icons sit at (-9, 6), (-8, 6) and (-7, 6) with no box, so they never overlap
            // anything.
            sound.batteryObjArray[i] = Make($"Battery{i + 1}", i - 9, 6, solid: false);
            sound.batteryObjArray[i].SetActive(false);
        }
        // Engine sends messages in component order within each object, so this controller runs
        // after the Movement, CheckPntDtc, SceneChange and SoundHability added above.
        PlayerController controller = player.AddComponent<PlayerController>();
        controller.speed = 5;
        controller.moveLimiter = 0.7f;
        controller.mxlife = 2;
        controller.inmuneMxTimer = 1;
        controller.SceneName = "Stage2";
        controller.anim = player.AddComponent<Animator>();
        controller.spRenderer = player.AddComponent<SpriteRenderer>();

        Make("Batt", 2, 0, "Batt");
        Make("Checkpoint", 4, 0, "Checkpoint");
        Make("ChangeStage", -8, 0, "ChangeStage");

        GameObject hunter = Make("Hunter", 10, 0);
        hunter.AddComponent<Rigidbody2D>();
        hunter.AddComponent<Movement>();
        RayCastDetector detector = hunter.AddComponent<RayCastDetector>();
        detector.boxCollider2d = hunter.GetComponent<BoxCollider2D>();
        detector.detectLayer = 1 << WallLayer;
        detector.detectDistance = 0.5f;
        Enemy2 enemy2 = hunter.AddComponent<Enemy2>();
        enemy2.speed = 3;
        enemy2.player = player;
        // The hunter's and the wall's 1 by 1 boxes are 1.2 apart at their centres, leaving a gap
        // of 0.2, which is inside the 0.5 detectDistance.
        Make("Wall", 10, 1.2f).layer = WallLayer;

        GameObject wanderer = Make("Wanderer", -2, 4, "EnemyVis");
        wanderer.AddComponent<Rigidbody2D>();
        wanderer.AddComponent<Movement>();
        Enemy1 enemy1 = wanderer.AddComponent<Enemy1>();
        enemy1.speed = 2;
        enemy1.horizontal = 1;
        enemy1.vertical = 0;
        enemy1.mxtimer = 2;
        enemy1.player = player;

        Make("Follower", -4, 0).AddComponent<Follower>().mxtimer = 2;

        GameObject guard = Make("Guard", -4, -4, "EnemyVis");
        // Guard and Marker start on the same spot. The guard's AIPath walks toward the marker, and
        // the marker holds the two patrol points.
        GameObject marker = Make("Marker", -4, -4);
        AIPath aiPath = guard.AddComponent<AIPath>();
        aiPath.target = marker.transform;
        aiPath.maxSpeed = 2;
        guard.AddComponent<EnemyPath>();
        guard.AddComponent<Enemy2Path>();
        PatronFollower patrol = marker.AddComponent<PatronFollower>();
        patrol.arrayPositions = new[] { new Vector2(-4, -4), new Vector2(4, -4) };
        patrol.selfEnemy = guard;

        Make("Music", 0, 0, solid: false).AddComponent<MusicBackground>();
        Make("Exit", 0, 0, solid: false).AddComponent<Exit>().transition = transition;
    }

    private static GameObject Make(string name, float x, float y, string tag = "Untagged", bool solid = true)
    {
        // The GameObject constructor adds the object to Engine.objects, so everything made here is
        // part of the scene at once.
        GameObject obj = new GameObject(name) { tag = tag };
        obj.transform.position = new Vector3(x, y, 0);
        // solid adds a default 1 by 1 BoxCollider2D, which puts the object into BoxCast and
        // trigger-overlap checks.
        if (solid)
        {
            obj.AddComponent<BoxCollider2D>();
        }
        return obj;
    }
}
