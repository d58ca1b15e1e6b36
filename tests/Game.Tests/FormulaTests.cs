using Xunit;

// Formula's collision split and its rounding helpers, as the ball physics uses them.
public class FormulaTests
{
    [Fact]
    public void HeadOnSplitGivesTheStruckBallTheStrikersSpeedTimesHalfOnePlusE()
    {
        // ball 1 at x=-1 rolls at 2 m/s along +x into ball 2 resting at x=0
        float struck = Formula.v2xxMethod(2f, 0f, 0f, 0f, -1f, 0f, 0f, 0f);
        float striker = Formula.v1xxMethod(2f, 0f, 0f, 0f, -1f, 0f, 0f, 0f);
        // The two speeds add up to 2, the striker's speed before the hit, whatever e is.
        Assert.Equal(2f * (1 + Config.e) / 2, struck, 4);
        Assert.Equal(2f * (1 - Config.e) / 2, striker, 4);
        // Head-on, the struck ball gets no sideways part.
        Assert.Equal(0f, Formula.v2zzMethod(2f, 0f, 0f, 0f, -1f, 0f, 0f, 0f), 4);
    }

    [Fact]
    public void GlancingSplitSendsTheStruckBallAlongTheLineOfCentres()
    {
        // centres 45 degrees apart: the struck ball leaves along (1,1), the striker keeps its tangential part
        float vx = Formula.v2xxMethod(2f, 0f, 0f, 0f, -1f, 0f, -1f, 0f);
        float vz = Formula.v2zzMethod(2f, 0f, 0f, 0f, -1f, 0f, -1f, 0f);
        Assert.True(vx > 0);
        // The centres are at 45 degrees, so the x and z parts are equal.
        Assert.Equal(vx, vz, 4);
        float ux = Formula.v1xxMethod(2f, 0f, 0f, 0f, -1f, 0f, -1f, 0f);
        float uz = Formula.v1zzMethod(2f, 0f, 0f, 0f, -1f, 0f, -1f, 0f);
        // The striker leaves along (1,-1), across the line of centres.
        Assert.True(uz < 0 && ux > 0);
    }

    [Fact]
    public void ABallRollingWithoutSpinGetsNoRotationAxisNotNaN()
    {
        BallModel ball = new BallModel();
        Formula.angularRotaton(ball, new UnityEngine.Vector3(0.5f, 0f, 0f), 0f, 0f);
        // Zero, not the normalised zero vector, which would be NaN.
        Assert.Equal(UnityEngine.Vector3.zero, ball.angularRotate);
    }

    [Fact]
    public void RoundingHelpersKeepFourDecimalsByTruncation()
    {
        // A plain float subtraction can miss 0.2f in the last bit; rounding to four decimals gives
        // it exactly.
        Assert.Equal(0.2f, Formula.doubleSub(0.3f, 0.1f));
        Assert.Equal(0.4f, Formula.doubleAdd(0.3f, 0.1f));
        Assert.Equal(1.2345f, Formula.retainDecimal(1.23456f));
        // Truncation is toward zero: -1.23456 becomes -1.2345, not -1.2346.
        Assert.Equal(-1.2345f, Formula.retainDecimal(-1.23456f));
        // y is left out: √(3² + 4²) = 5, and a vector along y alone gives 0.
        Assert.Equal(5f, Formula.lineSpeed(new UnityEngine.Vector3(3f, 9f, 4f)));
        Assert.Equal(0f, Formula.lineSpeed(new UnityEngine.Vector3(0f, 1f, 0f)));
    }
}
