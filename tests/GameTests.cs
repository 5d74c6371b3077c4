// The scripts' work, played on the engine's stand-in, one at a time from an empty scene.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Level;

public class GameTests
{
    readonly StringWriter log = new();

    /// <summary>
    /// xUnit makes a new instance for each test, so every test starts from an empty scene, time 0,
    /// no held input, an empty inventory and its own log.
    /// </summary>
    public GameTests()
    {
        Engine.Reset();
        PlayerState.inventory.Clear();
        Console.SetOut(log);
    }

    static EnemyAI2 Guard()
    {
        Place("waypoint", 0, 10, "Waypoint");
        return Level.Guard(0, 0);
    }

    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++) Engine.Frame();
    }

    string[] Log => log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);

    // PlayerState logs the heartbeat, then the HP, each frame.
    float[] Heartbeats => Log.Where((line, i) => i % 2 == 0).Select(line => MathF.Round(float.Parse(line), 1)).Distinct().ToArray();

    [Fact]
    public void TheStartWalksThroughTheLevel()
    {
        // One input line: 400 frames with Vertical at 1 and no key. Invoking the entry point with
        // empty arguments runs the example program's top-level statements on that line.
        Console.SetIn(new StringReader("400 0 1 0 0"));
        typeof(Level).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
        Assert.Contains("End Game", Log);
        Assert.Contains("camera (0.00, 1.68, 638.40)", Log);
        Assert.DoesNotContain(Log, line => line.StartsWith("Key (") || line.StartsWith("door ("));
    }

    [Fact]
    public void VerticalWalksAlongTheFacingAt80()
    {
        var player = Player(0, 0, 2);
        Control(player);
        Input.axes["Horizontal"] = 1;
        Run(11);
        Assert.Equal(16, player.position.x, 3);
        Input.axes["Vertical"] = 1;
        Run(11);
        Assert.Equal(16, player.position.z, 3);
    }

    [Fact]
    public void MouseTurnsThePlayerAndPitchesTheCameraThenKey2RunsAt200AndHorizontalStrafes()
    {
        var player = Player(0, 0, 2);
        var camera = Control(player).cam.transform;
        Input.axes["Mouse X"] = 45;
        Input.axes["Mouse Y"] = 45;
        Run(1);
        Input.axes.Clear();
        Input.keys.Add("2");
        Input.axes["Horizontal"] = 1;
        Run(11);
        Assert.Equal(1, camera.forward.y, 3);
        Assert.Equal(40, player.position.x, 3);
        Assert.Equal(-40, player.position.z, 3);
    }

    [Fact]
    public void OnlyAFallingPlayerGainsGravityTimesFallDownFactor()
    {
        var player = Player(0, 0, 2);
        Control(player).fallDownFactor = 2;
        player.velocity = new Vector3(0, -1, 0);
        Run(1);
        // The player is falling, so one frame adds 9.81 × 2 × 0.02 = 0.3924 downward, and -1
        // becomes -1.3924.
        Assert.Equal(-1 - 9.81f * 2 * 0.02f, player.velocity.y, 4);
        player.velocity = new Vector3(0, 1, 0);
        Run(1);
        Assert.Equal(1, player.velocity.y);
    }

    [Fact]
    public void TheCameraFollowsThePlayerAndBobsWhileAnAxisIsHeld()
    {
        var view = Place("camera", 0, 0).AddComponent<CameraView>();
        view.player = Place("player", 5, 0).transform;
        view.walk = -0.5f;
        view.limit = 1;
        Input.axes["Vertical"] = 1;
        // The query is lazy: the frames run only when Assert.Equal enumerates heights, one frame
        // per element, and enumerating it again would run five more frames.
        var heights = Enumerable.Range(0, 5).Select(i => { Engine.Frame(); return view.transform.position.y; });
        Assert.Equal(new[] { 0.5f, 1, 0.5f, 0, 0.5f }, heights);
        Input.axes.Clear();
        Run(3);
        Assert.Equal("(5.00, 0.50, 0.00)", view.transform.position.ToString());
    }

    [Fact]
    public void TheHeartbeatRisesByTheRunFactorUpTo140ThenStandingStillFallsBy3WhileAbove80()
    {
        var player = Player(0, 0, 2);
        Control(player);
        player.gameObject.AddComponent<PlayerState>();
        Input.keys.Add("2");
        Run(400);
        Input.keys.Clear();
        Run(1100);
        var rising = new[] { 80, 92.3f, 101.6f, 110.9f, 120.2f, 129.5f, 138.8f };
        // Falling by 3 from 140 gives twenty values, down to 83. The next value, 80, is already
        // first in rising, so Distinct drops it, and Log[^2] (the last heartbeat, before the last
        // HP line) checks it instead.
        Assert.Equal(rising.Concat(Enumerable.Range(0, 20).Select(i => 140f - 3 * i)), Heartbeats);
        Assert.Equal("80", Log[^2]);
    }

    [Fact]
    public void HurtTakesOneHpAndFlashesTheOverlayOneSecondLater()
    {
        Place("player", 0, 0).AddComponent<PlayerState>().hp = 3;
        var overlay = Place("overlay", 0, 0);
        var image = overlay.AddComponent<RawImage>();
        image.enabled = false;
        overlay.AddComponent<HurtEffect>();
        Run(1);
        PlayerState.hurt();
        // Where runs one frame per index while ToArray enumerates it. One second is 50 frames of
        // 0.02 s, which is why the overlay should first show between frames 50 and 52.
        var shown = Enumerable.Range(1, 60).Where(i => { Engine.Frame(); return image.enabled; }).ToArray();
        // 3 HP less the one hurt leaves 2, the last line logged.
        Assert.Equal("2", Log.Last());
        Assert.InRange(shown.First(), 50, 52);
        Assert.InRange(shown.Length, 2, 3);
    }

    [Fact]
    public void TouchingAKeyTakesItsNameIntoTheInventoryAndItLeaves()
    {
        Player(0, 0, 2);
        // The key sits 2 units from the player, under the radii sum of 3, so they touch in the
        // first frame, and the key must have left the scene by the end of that frame.
        Trigger(Place("Key", 0, 2), 1).AddComponent<GetKey>();
        Run(1);
        Assert.Equal(new[] { "Key" }, PlayerState.inventory);
        Assert.Null(GameObject.Find("Key"));
    }

    [Fact]
    public void ADoorTouchedWithItsKeyRises2UnitsAHundredTimesThenLeaves()
    {
        Player(0, 0, 2);
        var door = Trigger(Place("door", 0, 2, "Key"), 1).AddComponent<Unlock>().transform;
        // This door is also within reach, but it is tagged Other and no item of that name is held,
        // so it must stay at y 0.
        var other = Trigger(Place("other door", 0, -2, "Other"), 1).AddComponent<Unlock>().transform;
        PlayerState.AddItem("Key");
        Run(1);
        Assert.Equal(2, door.position.y);
        Run(320);
        Assert.Equal(200, door.position.y);
        Assert.Null(GameObject.Find("door"));
        Assert.Equal(0, other.position.y);
    }

    [Fact]
    public void TheMonsterFacesThePlayerAndClosesInAt100()
    {
        Place("player", 0, 0);
        var monster = Place("monster", 0, 10).AddComponent<MonsterBehaviour>().transform;
        Run(1);
        // One frame at 100 per second moves the monster 100 × 0.02 = 2, from z 10 to z 8.
        Assert.Equal(8, monster.position.z, 4);
        Assert.InRange(monster.forward.z, -1, -0.99f);
    }

    [Fact]
    public void TheGuardPatrolsToAWaypointAtPatrolSpeed()
    {
        var guard = Guard();
        Run(10);
        Assert.Equal(0.04f, guard.transform.position.z, 4);
    }

    [Fact]
    public void APlayerEnteringTheTriggerIsFacedForInvestigateWaitThenPatrolResumes()
    {
        var guard = Guard().transform;
        // A radius-0.5 player at x 5 lies inside the guard's trigger radius of 12, so it enters on
        // the first frame; forward.x of 1 means the guard faces +x.
        Player(5, 0, 0.5f);
        Run(10);
        var spot = guard.position;
        Assert.Equal(1, guard.forward.x, 3);
        Run(140);
        Assert.Equal(spot, guard.position);
        Run(10);
        Assert.True(guard.position.z > spot.z);
    }

    [Fact]
    public void APlayerSeenByASideRayOnlyIsChased()
    {
        var guard = Guard().transform;
        var player = Player(5, 5, 2);
        Run(2);
        var distance = Vector3.Distance(guard.position, player.position);
        Run(1);
        Assert.Equal(distance - 0.006f, Vector3.Distance(guard.position, player.position), 4);
    }

    [Fact]
    public void AChasingGuardWhoseForwardRayMeetsSomethingElseInvestigates()
    {
        var guard = Guard();
        Run(1);
        guard.state = EnemyAI2.State.CHASE;
        guard.target = Place("player", 0, 20, "Player");
        // This player has no collider, so the forward ray can only meet the wall, whose near side
        // is at z 3. The ray starts inside the guard's own trigger, so that trigger is passed
        // over.
        Place("wall", 0, 5).AddComponent<Collider>().radius = 2;
        Run(1);
        Assert.Equal(EnemyAI2.State.INVESTIGATE, guard.state);
    }

    [Fact]
    public void TouchingTheEndZoneLogsEndGame()
    {
        Player(0, 0, 2);
        // The end zone is 3 units away, under the radii sum of 4, so one frame sends the enter
        // message once and nothing else is logged.
        Trigger(Place("end zone", 0, 3), 2).AddComponent<Endgame>();
        Run(1);
        Assert.Equal(new[] { "End Game" }, Log);
    }
}
