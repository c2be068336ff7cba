/*
 * Loads level1 with a chosen number of riders and advances physics in fixed 0.02 s steps to check
 * riding, jumping, rails, trampolines, walls, carriers, gravity flips, deaths, respawns, teams,
 * the end zone, the camera and the countdown. Before each load, Level resets the static winner,
 * winning time and collected counts and seeds Random so runs repeat. It also stores the
 * PlayerHandler instance in a shared static that later tests call directly. Rider finds a rider by
 * the name player plus its number, Put teleports a rider and clears its velocity, and Grounded
 * checks ground contact and height above a given surface.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The skate level as the example builds it: riders, rails, gravity, deaths, teams, camera and countdown.</summary>
public class SkateTests
{
    /// <summary>
    /// Assigned in every Level call, so after Level it refers to the handler of the scene just
    /// loaded.
    /// </summary>
    private static PlayerHandler handler;

    /// <summary>Builds level1 for that many riders; with countdown, waits for GO and the safety wall to go.</summary>
    private static Runner Level(int players, bool countdown = false)
    {
        Progress.STARTPLAYERS = players;
        Progress.LEVEL = 0;
        PlayerHandler.WINNER = 0;
        PlayerHandler.WINNINGTIME = 0;
        Collectable.COLLECTED = new int[5];
        Random.seed = 5;
        Play.Fresh("level1");
        handler = PlayerHandler.Instance;
        Play.Seconds(countdown ? 6.1f : 0.5f);
        return Rider(1);
    }

    private static Runner Rider(int player) { return GameObject.Find("player" + player).GetComponent<Runner>(); }

    private static void Put(Runner rider, float x, float y)
    {
        rider.transform.position = new Vector3(x, y, 0);
        // Clearing the velocity keeps motion from before the teleport from carrying into the new
        // position.
        rider.myRB.velocity = Vector3.zero;
    }

    /// <summary>
    /// At 0.02 s a step, 50 steps are one second of physics.
    /// </summary>
    private static void Steps(int fixedSteps) { for (int i = 0; i < fixedSteps; i++) Host.Step(0.02f); }

    /// <summary>
    /// The rider's y must be within 0.15 of top plus 0.7. For example, on the grind rail top is 2,
    /// so y must be between 2.55 and 2.85.
    /// </summary>
    private static bool Grounded(Runner rider, float top = 0) { return rider.groundStay > 0 && Mathf.Abs(rider.transform.position.y - top - 0.7f) < 0.15f; }

    [Fact]
    public void HoldingRidesToTopSpeedLettingGoJumpsThenLandsAndBrakes()
    {
        // Holding rider 1's Q key for 50 steps must reach exactly maxRunSpeed. Releasing it
        // launches upward faster than 10, and within 60 steps the rider has landed, stopped, and
        // come to rest between x 6 and 11.
        Runner rider = Level(1, countdown: true);
        Assert.True(Grounded(rider));
        Host.PressKey(KeyCode.Q);
        Steps(50);
        Assert.Equal(rider.maxRunSpeed, rider.myRB.velocity.x, 2);
        Host.ReleaseKey(KeyCode.Q);
        Steps(2);
        Assert.True(rider.myRB.velocity.y > 10);
        Steps(60);
        Assert.True(Grounded(rider));
        Assert.Equal(0, rider.myRB.velocity.x);
        Assert.InRange(rider.transform.position.x, 6, 11);

        // With Xdirection set to -1, the same key rides left at negative top speed.
        rider.Xdirection = -1;
        Host.PressKey(KeyCode.Q);
        Steps(50);
        Assert.Equal(-rider.maxRunSpeed, rider.myRB.velocity.x, 2);
        Host.ReleaseKey(KeyCode.Q);
        Steps(62);
        Assert.True(Grounded(rider));
        Assert.Equal(0, rider.myRB.velocity.x);

        // Dropped at x 59.7 from y 3, the rider must be grounded at height 0 within one second.
        Put(rider, 59.7f, 3);
        Steps(50);
        Assert.True(Grounded(rider));
    }

    [Fact]
    public void RailKillsWithoutAcceleratingGrindsWithItAndStuntsFlipBoostAndBounce()
    {
        // Rider 2 waits behind rider 1 at the stunt. After ten steps, rider 1's avatar is rotated,
        // its maxRunSpeed is 14, a speedUp clone exists and the stunt sign is scaled above 1.
        Runner first = Level(2), second = Rider(2);
        Put(second, 29, 0.7f);
        Put(first, 31.5f, 0.7f);
        Steps(10);
        Assert.NotEqual(Vector3.zero, first.spriteCharacter.transform.Find("avatar").localEulerAngles);
        Assert.Equal(14, first.maxRunSpeed);
        Assert.NotNull(GameObject.Find("speedUp(Clone)"));
        Transform stunt = GameObject.Find("stunt").transform;
        Assert.True(stunt.localScale.x > 1);

        // Landing at x 40 from y 3 with no key held kills rider 1.
        Put(first, 40, 3);
        Steps(10);
        Assert.True(first.isDead);

        // Rider 2's P key is held for one step first, so the same landing becomes a grind: rider 2
        // is alive, grounded at height 2, its grind object is shown, and the stunt sign is back at
        // scale 1.
        Host.PressKey(KeyCode.P);
        Steps(1);
        Put(second, 40, 3);
        Steps(10);
        Assert.False(second.isDead);
        Assert.True(Grounded(second, 2));
        Assert.True(second.spriteCharacter.transform.Find("avatar/skateboard/grind").gameObject.activeSelf);
        Assert.Equal(14, second.maxRunSpeed);
        Assert.Equal(1f, stunt.localScale.x);
    }

    [Fact]
    public void TrampolinBouncesWallsPushCarryCarriesAndGravityFlipsByTriggerAndKey()
    {
        Runner rider = Level(1, countdown: true);
        // Dropped at x 48.5 from y 4, the rider must be moving up faster than 5 within 25 steps.
        Put(rider, 48.5f, 4);
        Steps(25);
        Assert.True(rider.myRB.velocity.y > 5);

        Put(rider, 52, 0.7f);
        Host.PressKey(KeyCode.Q);
        float furthest = 0;
        // Pushing right from x 52 for 60 steps, the furthest x reached must stay between 53 and
        // 54.
        for (int i = 0; i < 60; i++) { Steps(1); furthest = Mathf.Max(furthest, rider.transform.position.x); }
        Host.ReleaseKey(KeyCode.Q);
        Assert.InRange(furthest, 53, 54);
        Steps(50);

        Transform carry = GameObject.Find("carry").transform;
        // Landing on the carrier makes it the rider's parent, and the next 50 steps must move the
        // rider about one unit right.
        Put(rider, carry.position.x, 1.5f);
        Steps(20);
        Assert.Same(carry, rider.transform.parent);
        float x = rider.transform.position.x;
        Steps(50);
        Assert.Equal(x + 1, rider.transform.position.x, 1);

        // After a drop at x 76.5 the parent is Level again and gravityDir is 1, with y near 7.3
        // (top 6.6 plus 0.7). At x 92.5 gravityDir becomes -1 and the rider rests on the ground at
        // height 0.
        Put(rider, 76.5f, 3);
        Steps(50);
        Assert.Same(GameObject.Find("Level").transform, rider.transform.parent);
        Assert.Equal(1, rider.gravityDir);
        Assert.True(Grounded(rider, 8 - 1.4f));
        Put(rider, 92.5f, 6);
        Steps(50);
        Assert.Equal(-1, rider.gravityDir);
        Assert.True(Grounded(rider));

        // A single press and release of Y sets gravityDir back to 1, and the rigidbody's gravity
        // then points up on y.
        Host.PressKey(KeyCode.Y);
        Steps(1);
        Host.ReleaseKey(KeyCode.Y);
        Steps(1);
        Assert.Equal(1, rider.gravityDir);
        Assert.True(rider.myRB.gravity.y > 0);
    }

    [Fact]
    public void KillThrowsSleepyDebrisExplodesAndRespawnsAtCheckpointCollectablesCount()
    {
        Runner rider = Level(1, countdown: true);
        // After visiting x 1.1 and then x 6 at y 2.6, checkpoint 1 must be logged, slot 1 must
        // count one collectable, and the object named collectable must be gone.
        Put(rider, 1.1f, 0.7f);
        Steps(2);
        Put(rider, 6, 2.6f);
        Steps(2);
        Assert.True(Play.Logged("CHECKPOINT 1"));
        Assert.Equal(1, Collectable.COLLECTED[1]);
        Assert.Null(GameObject.Find("collectable"));

        // At x 12, y 2, the rider dies within ten steps, leaving two MakeMeSleepy pieces and an
        // explosion clone. It is still dead 20 steps later and respawns within the next ten at the
        // checkpoint x 1.1, between y 7 and 8.
        Put(rider, 12, 2);
        Steps(10);
        Assert.True(rider.isDead);
        Assert.Equal(2, Object.FindObjectsOfType<MakeMeSleepy>().Length);
        Assert.NotNull(GameObject.Find("ExploNew(Clone)"));
        Steps(20);
        Assert.True(rider.isDead);
        Steps(10);
        Assert.False(rider.isDead);
        Assert.Equal(1.1f, rider.transform.position.x);
        Assert.InRange(rider.transform.position.y, 7, 8);
        // After five seconds no MakeMeSleepy remains, and the dude clone is static with no
        // Rigidbody.
        Play.Seconds(5);
        Assert.Empty(Object.FindObjectsOfType<MakeMeSleepy>());
        Assert.True(GameObject.Find("dude(Clone)").isStatic);
        Assert.Null(GameObject.Find("dude(Clone)").GetComponent<Rigidbody>());
    }

    [Fact]
    public void CleanerKillsStragglersLeftBehindTheCamera()
    {
        // Rider 1 stays at the start while rider 2 moves ahead to x 45. Within two seconds the
        // rider left behind is dead and the leader is alive.
        Runner straggler = Level(2), leader = Rider(2);
        Put(leader, 45, 0.7f);
        Play.Seconds(2);
        Assert.True(straggler.isDead);
        Assert.False(leader.isDead);
    }

    [Fact]
    public void TeammatesJumpTogetherDeathmatchStompsAndEndZoneWins()
    {
        Level(4);
        Runner[] riders = Enumerable.Range(1, 4).Select(Rider).ToArray();
        // A short press of Q lifts riders 1 and 2 together while riders 3 and 4 stay grounded.
        Host.PressKey(KeyCode.Q);
        Steps(3);
        Host.ReleaseKey(KeyCode.Q);
        Steps(3);
        Assert.True(riders[0].myRB.velocity.y > 0 && riders[1].myRB.velocity.y > 0);
        Assert.True(Grounded(riders[2]) && Grounded(riders[3]));

        // The riders stand 1.5 apart, from x 97.5 down to 93. Rider 1 then steps to x 98.5, and
        // deatchMatch must be on.
        for (int i = 0; i < 4; i++) Put(riders[i], 97.5f - 1.5f * i, 0.7f);
        Put(riders[0], 98.5f, 0.7f);
        Steps(2);
        Assert.True(handler.deatchMatch);
        // Rider 3 stands at x 94.5 (97.5 minus 2 times 1.5). Dropping rider 1 onto it from y 5
        // kills rider 3 and sends rider 1 upward.
        Put(riders[0], 94.5f, 5);
        Steps(25);
        Assert.True(riders[2].isDead);
        Assert.True(riders[0].myRB.velocity.y > 0);

        // Riders 1 and 2 reach x 115 and 116.5 while rider 4 stays at x 108. Team 1 wins with a
        // positive time, the game is over, and rider 4 is killed.
        Put(riders[3], 108, 0.7f);
        Put(riders[0], 115, 0.7f);
        Put(riders[1], 116.5f, 0.7f);
        Steps(3);
        Assert.Equal(1, PlayerHandler.WINNER);
        Assert.True(PlayerHandler.WINNINGTIME > 0);
        Assert.True(handler.gameOver);
        Assert.True(riders[3].isDead);
    }

    [Fact]
    public void CameraBoxesFollowsAndSizesToTheRidersAndShakesOnDeath()
    {
        Runner first = Level(2), second = Rider(2);
        // Rider 1 is at x 8.5 and rider 2 at the start. After 1.5 s the box corners are at x -1.5
        // and 8.5 and camMiddle is at 3.5, halfway between (-1.5 plus 8.5, halved). The camera is
        // between x 3 and 4 and about 20 units back on z.
        Put(first, 8.5f, 0.7f);
        Play.Seconds(1.5f);
        Assert.Equal(-1.5f, GameObject.Find("_leftBottom").transform.position.x, 1);
        Assert.Equal(8.5f, GameObject.Find("_rightTop").transform.position.x, 1);
        Assert.Equal(3.5f, GameObject.Find("camMiddle").transform.position.x, 1);
        Transform cam = GameObject.Find("MainCamera").transform;
        Assert.InRange(cam.position.x, 3, 4);
        Assert.InRange(cam.position.z, -20.5f, -19.5f);

        var follow = cam.GetComponent<FollowCamera>();
        // Raising rider 1 to y 40 pushes camDist above 40 after a single step.
        Put(first, 8.5f, 40);
        Steps(1);
        Assert.True(follow.camDist > 40);

        // Rider 2 put at x 12 dies in one step, and the camera is then away from camPosition.
        Put(second, 12, 0.7f);
        Steps(1);
        Assert.True(second.isDead);
        Assert.NotEqual(GameObject.Find("camPosition").transform.position, cam.position);
    }

    [Fact]
    public void CountdownHoldsRidersRemovesTheSafetyAreaAndShowsSurvivalTimeOnDeath()
    {
        // Level without a countdown has waited only 0.5 s. Four more seconds of holding Q leave
        // the rider at x 0, with safetyRoot still present and help's renderer off.
        Runner rider = Level(1);
        Host.PressKey(KeyCode.Q);
        Play.Seconds(4);
        Assert.Equal(0, rider.transform.position.x, 2);
        Assert.NotNull(GameObject.Find("safetyRoot"));
        Assert.False(GameObject.Find("help").GetComponent<Renderer>().enabled);
        Play.Seconds(2);
        // The Timer1 texts must run 5, 4, 3, 2, 1, GO and then empty. Substring(8) drops the eight
        // characters of "Timer1: ".
        Assert.Equal(new[] { "5", "4", "3", "2", "1", "GO", "" }, Play.Texts.Where(t => t.StartsWith("Timer1: ")).Select(t => t.Substring(8)));
        Assert.Null(GameObject.Find("safetyRoot"));
        Play.Seconds(0.3f);
        Assert.True(rider.transform.position.x > 0.5f);
        // Dying at x 12 shortly after the start must show a survival time beginning with "0.".
        Put(rider, 12, 0.7f);
        Steps(1);
        Assert.StartsWith("YOU SURVIVED 0.", Play.Text("Timer1"));
    }

    [Fact]
    public void TeamWinsOnlyWhenAllItsLivingRidersAreInTheEndZone()
    {
        Level(4);
        // An entry, its matching exit and a second entry leave no winner yet. Killing rider 1 then
        // makes team 1 the winner, and riders 3 and 4 are dead.
        handler.InTheZone(1, 1);
        handler.OffTheZone(1, 1);
        handler.InTheZone(2, 1);
        Assert.Equal(0, PlayerHandler.WINNER);
        Rider(1).KillPlayer();
        Assert.Equal(1, PlayerHandler.WINNER);
        Assert.True(Rider(3).isDead && Rider(4).isDead);
    }

    [Fact]
    public void CheckpointKeepsEachTeamsHighest()
    {
        Level(1);
        // Both calls pass 1 as the second argument, which RequestCheckpoint(1) reads back. The
        // later call, with first argument 1 and x 3, does not replace the earlier one with 2 and x
        // 100, so the request returns x 100 and gravity 1. Nothing was registered for 2.
        handler.RegisterCheckpoint(2, 1, new Vector3(100, 0, 0), 1);
        handler.RegisterCheckpoint(1, 1, new Vector3(3, 0, 0), -1);
        Assert.Equal(new Vector3(100, 0, 0), handler.RequestCheckpoint(1));
        Assert.Equal(1, handler.RequestCheckpointGravDir(1));
        Assert.False(handler.CheckpointAvailable(2));
    }

    [Fact]
    public void JumpIsRefusedToTheDeadAndAfterGameOver()
    {
        Runner first = Level(2), second = Rider(2);
        // A living rider may jump, a killed rider may not, and after gameOver no rider may. Rider
        // 2's P key then leaves it on the ground.
        Assert.True(handler.AllowToJump(second));
        first.KillPlayer();
        Assert.False(handler.AllowToJump(first));
        handler.gameOver = true;
        Assert.False(handler.AllowToJump(second));
        Host.PressKey(KeyCode.P);
        Steps(3);
        Host.ReleaseKey(KeyCode.P);
        Steps(3);
        Assert.True(Grounded(second));
    }
}
