/*
 * Drives the practice table frame by frame through Player and checks the balls' motion against the
 * Config constants. Table resets the scene to two active balls and hands the cue ball a velocity,
 * and Speed reads a ball's velocity back. Each test then steps single frames or whole seconds and
 * asserts positions, velocities and the play mode. Every test begins with its own Table call, so
 * earlier cases leave no positions or active flags behind.
 */
using UnityEngine;
using Xunit;

// The table's physics through the practice scene: contact time and split, spin, friction to rest, leaving the table.
[Collection(Boot.Collection)]
public class PhysicsTests
{
    // The practice table with the cue ball and ball 1 placed, the others put away, rolling as after a strike.
    static GameFactory Table(Phone phone, float cueX, float cueZ, Vector3 cueSpeed, float oneX, float oneZ)
    {
        phone.Execute("wait 3");
        phone.Execute("click OnClick FreeGame_Button");
        GameFactory f = GameFactory.GetInstance();
        // Only keys 0 and 1 stay active and every other ball in ballDic is hidden, so contacts
        // involve just those two unless a test turns another back on, as the ball 2 case does.
        foreach (GameObject ball in f.ballDic.Values) ball.SetActive(ball == f.ballDic[0] || ball == f.ballDic[1]);
        f.ballDic[0].transform.position = new Vector3(cueX, Config.ballHigh, cueZ);
        f.ballDic[1].transform.position = new Vector3(oneX, Config.ballHigh, oneZ);
        f.xuanDingObj.SetActive(false);
        f.playMode = PlayMode.StrikeBall;
        f.ballDic[0].GetComponent<Ball>().ballModel.lineDirection = cueSpeed;
        return f;
    }

    /// <summary>
    /// lineDirection is read as the ball's velocity, and Vector3.zero means at rest; the loops
    /// below step frames until ball 1 first gets a nonzero value, i.e. until contact.
    /// </summary>
    static Vector3 Speed(GameFactory f, int n) { return f.ballDic[n].GetComponent<Ball>().ballModel.lineDirection; }

    [Fact]
    public void TheStruckBallLeavesWhenTheCentresAreOneDiameterApartWithTheSplitOfMomentum()
    {
        GameFactory f = Table(Boot.Phone("alice@t1"), -0.5f, 0, new Vector3(7, 0, 0), 0, 0);
        while (Speed(f, 1) == Vector3.zero) Player.Frame();
        // At contact the centres are one diameter apart, so the cue ball's x should be near minus
        // ballDiameter; the window allows 0.002 short of that and 0.006 past it.
        Assert.InRange(f.ballDic[0].transform.position.x, -Config.ballDiameter - 0.002f, -Config.ballDiameter + 0.006f);
        // A head-on hit between equal masses with restitution e gives ball 1 (1+e)/2 of the
        // incoming speed and the cue ball (1-e)/2; these sum to the incoming speed, so ball 1's
        // share is (1+e)/2, for example 0.95 when e is 0.9, checked to 2 decimals.
        Assert.Equal((1 + Config.e) / 2, Speed(f, 1).x / (Speed(f, 1).x + Speed(f, 0).x), 2);
        Assert.Empty(Player.Exceptions);
    }

    // ball 2 lies just behind ball 1 beside the cue ball's path: both are within its next step, it stops at ball 1
    [Fact]
    public void TheCueBallStopsAtTheFirstOfTwoBallsWithinItsStep()
    {
        GameFactory f = Table(Boot.Phone("alice@t1"), -0.5f, 0, new Vector3(7, 0, 0), 0, 0);
        f.ballDic[2].SetActive(true);
        f.ballDic[2].transform.position = new Vector3(-0.658f * Config.ballDiameter + 0.008f, Config.ballHigh, 0.94f * Config.ballDiameter);
        while (Speed(f, 1) == Vector3.zero) Player.Frame();
        // Passing requires the cue ball to rest touching ball 1, with a slightly wider upper
        // margin than in the single-ball case.
        Assert.InRange(f.ballDic[0].transform.position.x, -Config.ballDiameter - 0.002f, -Config.ballDiameter + 0.01f);
    }

    [Fact]
    public void TwoBallsRollingAtEachOtherAcrossTheTableMeetAndComeBack()
    {
        // The balls start on a diagonal and roll straight at each other, so they meet head-on;
        // after 0.15 s each x component must have changed sign, and the message prints both
        // velocities on failure.
        GameFactory f = Table(Boot.Phone("alice@t1"), -0.3f, -0.3f, new Vector3(3, 0, 3), 0.3f, 0.3f);
        f.ballDic[1].GetComponent<Ball>().ballModel.lineDirection = new Vector3(-3, 0, -3);
        Player.Run(0.15f);
        Assert.True(Speed(f, 0).x < 0 && Speed(f, 1).x > 0, Speed(f, 0) + " " + Speed(f, 1));
    }

    [Fact]
    public void DrawBringsTheCueBallBackAndFollowCarriesItOn()
    {
        // Negative spin is draw and positive is follow; both angularVertical and the cue ball's x
        // velocity after contact must take the sign of the spin.
        foreach (float spin in new[] { -150f, 150f })
        {
            GameFactory f = Table(Boot.Phone("alice@t1"), -0.5f, 0, new Vector3(3, 0, 0), 0, 0);
            f.rotateBallPos = new Vector3(0, spin, 0);
            // startAngularSpeed is called directly with the cue ball's current velocity, so the
            // spin is set from rotateBallPos before any frame runs.
            Formula.startAngularSpeed(Speed(f, 0));
            Assert.Equal(System.Math.Sign(spin), System.Math.Sign(f.ballDic[0].GetComponent<Ball>().ballModel.angularVertical));
            while (Speed(f, 1) == Vector3.zero) Player.Frame();
            Player.Run(0.2f);
            Assert.Equal(System.Math.Sign(spin), System.Math.Sign(Speed(f, 0).x));
            // The check that the magnitude exceeds 0.3 keeps a nearly stopped cue ball from
            // passing on its sign alone.
            Assert.True(Mathf.Abs(Speed(f, 0).x) > 0.3f);
        }
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void FollowAddsTheSameSpeedAlongTheTableAndAcrossIt()
    {
        float[] speeds = new float[2];
        for (int i = 0; i < 2; i++)
        {
            Vector3 v = i == 0 ? new Vector3(3, 0, 0) : new Vector3(0, 0, 3);
            GameFactory f = Table(Boot.Phone("alice@t1"), -0.5f, 0, v, 0.5f, 0.3f);
            f.rotateBallPos = new Vector3(0, 150, 0);
            // No frame runs here, so only startAngularSpeed changes the speed read back, and the
            // placement of ball 1 plays no part.
            Formula.startAngularSpeed(v);
            speeds[i] = Speed(f, 0).magnitude;
        }
        // The same follow spin on speed 3 along x and along z must give equal magnitudes to 4
        // decimals.
        Assert.Equal(speeds[0], speeds[1], 4);
    }

    [Fact]
    public void FrictionBringsARollingBallToRestAndTheCueBackToIt()
    {
        GameFactory f = Table(Boot.Phone("alice@t1"), -1.2f, 0, new Vector3(0.5f, 0, 0), 1, 0.5f);
        Player.Run(4.2f);
        Assert.Equal(Vector3.zero, Speed(f, 0));
        float travelled = f.ballDic[0].transform.position.x + 1.2f;
        // Under constant deceleration a, a ball at speed v stops after v²/(2a); with v = 0.5 the
        // upper bound uses rollFriction alone and the lower bound adds 0.05 to it.
        Assert.InRange(travelled, 0.5f * 0.5f / (2 * (Config.rollFriction + 0.2f * 0.25f)), 0.5f * 0.5f / (2 * Config.rollFriction));
        // Another 0.2 s after the ball stops, the table must be back in ChooseBall with the cue
        // object placed exactly at the cue ball.
        Player.Run(0.2f);
        Assert.Equal(PlayMode.ChooseBall, f.playMode);
        Assert.Equal(f.ballDic[0].transform.position, f.cueObj.transform.position);
    }

    // the rails and the pockets: the cue ball sent back by the bottom rail; ball 1 driven into a corner and into a side
    // pocket drops through the pocket's piece onto the ball return (not the off-table rule's spot); the cue ball potted
    // is spotted again
    [Fact]
    public void TheRailsSendTheBallsBackAndThePocketsTakeThem()
    {
        GameFactory f = Table(Boot.Phone("alice@t1"), -0.5f, 0, new Vector3(-2, 0, 0), 0.5f, 0.3f);
        float nearest = 0;
        // nearest keeps the least x reached while the cue ball still moves toward the bottom rail,
        // which is the turning point; it must fall between -1.27 and -1.2.
        while (Speed(f, 0).x < 0) { Player.Frame(); nearest = System.Math.Min(nearest, f.ballDic[0].transform.position.x); }
        Assert.InRange(nearest, -1.27f, -1.2f);
        Player.Run(1);
        Assert.True(f.ballDic[0].transform.position.x > -0.9f);

        foreach (Vector3 to in new[] { new Vector3(1, 0, 1), new Vector3(0, 0, 1) }) // from 0.3 before the pocket
        {
            // The cue ball stays at rest while ball 1 alone is sent at 1.5 times the direction,
            // diagonally toward the corner or straight along +z toward the side pocket.
            f = Table(Boot.Phone("alice@t1"), -0.5f, 0, Vector3.zero, to.x, 0.36f);
            GameObject one = f.ballDic[1];
            one.GetComponent<Ball>().ballModel.lineDirection = to * 1.5f;
            Player.Run(2);
            // The potted ball object must be stored under key 1 in ballDicRemove.
            Assert.Same(one, f.ballDicRemove[1]);
            Assert.Equal(0.6f, one.transform.position.y, 3);
            // leftTopHoleX times to.x is 0 for the side pocket and leftTopHoleX for the corner, so
            // x must end within 0.3 of the chosen pocket.
            Assert.True(one.transform.position.z > Config.leftTopHoleZ && Mathf.Abs(one.transform.position.x - Config.leftTopHoleX * to.x) < 0.3f);
        }

        // The cue ball itself is sent along +z from z 0.36 at 1.5, like the side-pocket case;
        // after 3 s it must be back at (-1.2, ballHigh, 0) with ChooseBall active and the cue
        // shown.
        f = Table(Boot.Phone("alice@t1"), 0, 0.36f, new Vector3(0, 0, 1.5f), 0.5f, -0.3f);
        Player.Run(3);
        Assert.Equal(new Vector3(-1.2f, Config.ballHigh, 0), f.ballDic[0].transform.position);
        Assert.Equal(PlayMode.ChooseBall, f.playMode);
        Assert.True(f.cueObj.activeSelf);
        Assert.Empty(Player.Exceptions);
    }
}
