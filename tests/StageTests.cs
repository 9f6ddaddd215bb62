/*
 * Plays the stage built by Stage.Load with the same key lines the console accepts, then checks
 * positions, life, charges, activity and Animator flags. Engine's object list, frame count and
 * coroutines are static and shared, so each test rebuilds Stage1 in its constructor. The frame
 * count is not reset, so Time.time keeps rising from test to test.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// What the game offers, each on the stage that the start builds and played from its key lines.
/// </summary>
public class StageTests
{
    /// <summary>
    /// LoadScene removes every object not marked kept, so each test starts from the freshly built
    /// objects.
    /// </summary>
    public StageTests() => Stage.Load("Stage1");

    private static PlayerController Player => Find("Player").GetComponent<PlayerController>();

    private static GameObject Find(string name) => Engine.objects.First(o => o.name == name);

    /// <summary>
    /// A parameter never set reads as false.
    /// </summary>
    private static bool Parameter(string name, string parameter) => Find(name).GetComponent<Animator>().parameters.GetValueOrDefault(parameter);

    private static void Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            Assert.True(Stage.Play(line));
        }
    }

    [Fact]
    public void WalkMovesFacesAndAnimates()
    {
        Play("RightArrow 10");
        // Nine of the ten frames move the player 5 × 0.02 = 0.1 each; the first frame does not
        // move it yet.
        Assert.Equal(0.9f, Player.transform.position.x, 4);
        Assert.True(Parameter("Player", "Walk"));
        Play("UpArrow LeftArrow");
        Vector2 velocity = Player.GetComponent<Rigidbody2D>().velocity;
        // Diagonal speed is 5 × moveLimiter 0.7 = 3.5 on each axis.
        Assert.Equal((-3.5f, 3.5f), (velocity.x, velocity.y));
        Assert.Equal(-1f, Player.transform.localScale.x);
        Play("1");
        Assert.False(Parameter("Player", "Walk"));
    }

    [Fact]
    public void HitCostsALifeAndBlinksWhileImmune()
    {
        Play("UpArrow 40");
        Assert.Equal(1, Player.life);
        Assert.True(Player.inmune);
        Assert.True(Parameter("Player", "Bonk"));
        Play("10");
        Assert.False(Player.spRenderer.enabled);
        Play("60");
        Assert.True(Player.spRenderer.enabled);
        Assert.False(Player.inmune);
        Assert.False(Parameter("Player", "Bonk"));
    }

    [Fact]
    public void ZeroLivesRespawnOnTheLastCheckpoint()
    {
        // Fifty frames carry the player past x 4, where its 1 by 1 box overlaps the checkpoint's.
        Play("RightArrow 50");
        Assert.False(Find("Checkpoint").activeSelf);
        Play("LeftArrow 50", "UpArrow 40", "150");
        Assert.Equal(2, Player.life);
        Assert.Equal((4f, 0f), (Player.transform.position.x, Player.transform.position.y));
    }

    [Fact]
    public void BatteryAddsAChargeAndLightsAnIcon()
    {
        // Twenty frames bring the player to about x 1.9, within the 1 unit where its box overlaps
        // the battery's box at x 2.
        Play("RightArrow 20");
        Assert.Equal(1, Player.SA.batteryCharge);
        Assert.True(Find("Battery1").activeSelf);
        Assert.False(Find("Battery2").activeSelf);
    }

    [Fact]
    public void SoundSpendsAChargeAndShowsAtThePlayer()
    {
        GameObject sound = Find("Sound");
        Play("RightArrow 20");
        Assert.False(sound.activeSelf);
        // Clears the flags set while the sound was built, so the check below sees only what Space
        // sets.
        sound.GetComponent<Animator>().parameters.Clear();
        Play("Space");
        Assert.Equal(0, Player.SA.batteryCharge);
        Assert.False(Find("Battery1").activeSelf);
        Assert.True(sound.activeSelf);
        Assert.Equal(Player.transform.position.x, sound.transform.position.x);
        Assert.True(Parameter("Sound", "Animation"));
    }

    [Fact]
    public void ChangeStageLoadsTheNamedSceneASecondLater()
    {
        // The player's box meets ChangeStage at -8 once x is below -7, which takes about 71 of the
        // 75 frames.
        Play("LeftArrow 75");
        Assert.True(Parameter("Transition", "Start"));
        Assert.Equal("Stage1", Stage.scene);
        // Another 55 frames (1.1 s) pass the one-second delay, and the rebuild puts the player
        // back at the origin.
        Play("55");
        Assert.Equal("Stage2", Stage.scene);
        Assert.Equal(0f, Player.transform.position.x);
    }

    [Fact]
    public void ExitQuitsASecondAfterTheTransition()
    {
        bool quit = false;
        System.Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        // 45 frames is 0.9 s, short of the delay; 10 more frames pass it.
        Play("exit 45");
        Assert.True(Parameter("Transition", "Start"));
        Assert.False(quit);
        Play("10");
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void OneMusicLivesOnAcrossSceneLoads()
    {
        Play("1");
        GameObject music = Find("Music");
        Stage.Load("Stage2");
        Play("1");
        // Single throws if the second load made another Music object, so this checks that only the
        // first one remains.
        Assert.Same(music, Engine.objects.Single(o => o.name == "Music"));
    }

    [Fact]
    public void WandererReversesEveryMxtimer()
    {
        GameObject wanderer = Find("Wanderer");
        Play("50");
        // Speed 2 over 50 frames (1 s) carries the wanderer from -2 to about 0.
        Assert.InRange(wanderer.transform.position.x, -0.1f, 0.1f);
        Assert.Equal(1f, wanderer.transform.localScale.x);
        Play("55");
        Assert.Equal(-2f, wanderer.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal(-1f, wanderer.transform.localScale.x);
    }

    [Fact]
    public void HunterChasesTheSoundAndCatchesThePlayer()
    {
        Play("RightArrow 70", "Space", "60");
        GameObject hunter = Find("Hunter");
        Assert.InRange(Vector2.Distance(hunter.transform.position, Find("Sound").transform.position), 0.5f, 1f);
        Assert.Equal(0f, hunter.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal(-1f, hunter.transform.localScale.x);
        Assert.False(Find("Player").activeSelf);
    }

    [Fact]
    public void DetectorSensesTheWallWithinItsDistance()
    {
        RayCastDetector detector = Find("Hunter").GetComponent<RayCastDetector>();
        Play("1");
        // The wall's gap above the hunter is 0.2, within the 0.5 detectDistance. Moving the wall
        // to 1.6 widens the gap to 0.6.
        Assert.Equal((true, false, false, false), (detector.upDetect, detector.downDetect, detector.leftDetect, detector.rightDetect));
        Find("Wall").transform.position = new Vector3(10, 1.6f, 0);
        Play("1");
        Assert.False(detector.upDetect);
    }

    [Fact]
    public void FollowerJumpsToTheSoundAndGoesBack()
    {
        Play("RightArrow 20", "LeftArrow 30", "Space", "1");
        Transform follower = Find("Follower").transform;
        Assert.Equal(Find("Sound").transform.position.x, follower.position.x);
        Play("105");
        Assert.Equal(-4f, follower.position.x);
    }

    [Fact]
    public void PatrolMarkerStepsOnWhenTheGuardReachesIt()
    {
        PatronFollower marker = Find("Marker").GetComponent<PatronFollower>();
        Play("1");
        // The guard starts on the marker, so after one frame the marker has already moved on to
        // the point at (4, -4).
        Assert.Equal(1, marker.indexPoint);
        Assert.Equal(4f, marker.transform.position.x);
        Play("200");
        Assert.Equal(0, marker.indexPoint);
        Assert.Equal(-4f, marker.transform.position.x);
    }

    [Fact]
    public void GuardFacesItsWayAndKeepsItsSpawn()
    {
        GameObject guard = Find("Guard");
        Play("190");
        Assert.Equal(-1f, guard.transform.localScale.x);
        Play("180");
        Assert.Equal(1f, guard.transform.localScale.x);
        Vector2 startPos = guard.GetComponent<Enemy2Path>().startPos;
        Assert.Equal((-4f, -4f), (startPos.x, startPos.y));
    }

    [Fact]
    public void ImmunityIgnoresASecondHit()
    {
        Play("UpArrow 40");
        Player.transform.position = Find("Guard").transform.position;
        Play("1");
        Assert.Equal(1, Player.life);
    }

    [Fact]
    public void ChargesStayBetweenNoneAndTheIcons()
    {
        Play("Space");
        Assert.False(Find("Sound").activeSelf);
        for (int i = 0; i < 4; i++)
        {
            Play("RightArrow 20", "LeftArrow 20");
        }
        Assert.Equal(3, Player.SA.batteryCharge);
    }

    [Theory]
    [InlineData(true, new[] { 1, 2, 0, 1 })]
    [InlineData(false, new[] { 1, 2, 1, 0 })]
    public void PatrolLoopsOrPingPongs(bool loop, int[] order)
    {
        PatronFollower marker = Find("Marker").GetComponent<PatronFollower>();
        marker.loop = loop;
        marker.arrayPositions = new[] { new Vector2(-4, -4), new Vector2(0, -4), new Vector2(4, -4) };
        var seen = new List<int>();
        for (int frame = 0; frame < 400; frame++)
        {
            Engine.Step();
            // Records indexPoint only when it changes: looping gives 1, 2, 0, 1, and ping-pong
            // gives 1, 2, 1, 0.
            if (seen.Count == 0 || seen[^1] != marker.indexPoint)
            {
                seen.Add(marker.indexPoint);
            }
        }
        Assert.Equal(order, seen.Take(order.Length));
    }

    [Fact]
    public void HunterSwapsAxisWhileItsSideIsBlocked()
    {
        // At 8.8, the wall lies 1.2 to the hunter's left on its row.
        Find("Wall").transform.position = new Vector3(8.8f, 0, 0);
        Play("RightArrow 20", "DownArrow 20", "RightArrow 51", "Space", "10");
        Transform hunter = Find("Hunter").transform;
        // Exact equality on x checks that the hunter moved only along y while its side was
        // blocked.
        Assert.True(hunter.position.x == 10 && hunter.position.y < 0);
        // The sound is off both axes: the hunter turns at its row and reaches it.
        Play("100");
        Assert.True(Vector2.Distance(hunter.position, Find("Sound").transform.position) < 1);
    }
}
