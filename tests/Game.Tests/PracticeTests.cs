/*
 * Drives a booted phone through text script lines to check the practice table: a drag placing the
 * cue ball, aiming by drags, a strike into the rack, and the menu settings surviving a second
 * boot. Run feeds the lines to Phone.Execute in order. Each test opens the table with the same
 * Practice lines and then reads the shared GameFactory singleton. The second test boots again with
 * the first boot's persistent data path, which counts as the restart. Belonging to Boot.Collection
 * keeps these tests from running at the same time as the other phone tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The practice table from the home page, a shot into the rack, the settings kept across a restart.
[Collection(Boot.Collection)]
public class PracticeTests
{
    /// <summary>
    /// Waits for the home page, clicks the free-game button and waits a second for the table to
    /// load; both tests begin with these lines.
    /// </summary>
    static readonly string[] Practice = { "wait 3", "click OnClick FreeGame_Button", "wait 1" };

    /// <summary>
    /// Ignores what Execute returns, so a script line that reports a problem does not fail the test
    /// here.
    /// </summary>
    static void Run(Phone phone, params string[] lines)
    {
        foreach (string line in lines) phone.Execute(line);
    }

    [Fact]
    public void StrikeIntoTheRackMovesTheBallsUntilTheyRestAndTheCueComesBack()
    {
        Phone phone = Boot.Phone("alice@t1");
        Run(phone, Practice);
        // Fetched after the table is open; every later assertion reads state from this one shared
        // instance.
        GameFactory f = GameFactory.GetInstance();
        Assert.Equal(PlayerType.Free, f.playerType);
        // The cue stays hidden until the cue ball has been placed.
        Assert.False(f.cueObj.activeSelf);
        // free ball: drag the cue ball, the cue appears at it; then aim by dragging on the table
        Run(phone, "touch down 375 534", "touch move 380 480", "touch up 380 480");
        Assert.True(f.cueObj.activeSelf);
        Assert.Equal(1, f.selectBallNum);
        Run(phone, "touch down 500 900", "touch move 540 900", "touch up 540 900");
        Assert.Equal(3, f.selectBallNum);
        Assert.Equal("ball_3", f.gameUI.transform.Find("GameUI/Choose_Ball").GetComponent<UISprite>().spriteName);
        Run(phone, "touch down 540 900", "touch move 500 900", "touch up 500 900");
        Assert.Equal(1, f.selectBallNum);
        Vector3 start = f.ballDic[0].transform.position;
        string before = Phone.ScreenText();

        // Twelve seconds lets every ball roll until it stops.
        Run(phone, "click OnClick LookDown_Button", "click OnClick ReadHit_Button", "click OnClick Strike_Button", "wait 12");
        string after = Phone.ScreenText();
        Assert.NotEqual(before, after);
        Assert.Equal("trigger_ball", f.ballDic[0].transform.Find("Sound").GetComponent<AudioSource>().clip.name);
        Assert.True(f.ballDic[0].transform.position.x > start.x + 0.5f);
        // 15 and 6 dropped into the top corners, 7 into the left side pocket, onto the ball return; the others rest on
        // the bed, between the cushions
        Assert.Equal(new[] { 6, 7, 15 }, f.ballDicRemove.Keys.OrderBy(k => k));
        Assert.All(f.ballDicRemove.Values, b => Assert.True(Mathf.Abs(b.transform.position.y - 0.6f) < 0.001f && Mathf.Abs(b.transform.position.z) > Config.leftTopHoleZ));
        GameObject[] onTable = f.ballDic.Values.ToArray();
        // Every ball still on the table must have a zero lineDirection once the balls are at rest.
        Assert.All(onTable, b => Assert.Equal(Vector3.zero, b.GetComponent<Ball>().ballModel.lineDirection));
        Assert.All(onTable, b => Assert.True(Mathf.Abs(b.transform.position.x) < 1.27f && Mathf.Abs(b.transform.position.z) < 0.635f));
        // Checks each pair of balls, skipping a ball against itself; the 0.97 factor allows 3% for
        // balls that are touching.
        foreach (GameObject a in onTable)
            foreach (GameObject b in onTable)
                Assert.True(a == b || (a.transform.position - b.transform.position).magnitude > Config.ballDiameter * 0.97f);
        Assert.Equal(PlayMode.ChooseBall, f.playMode);
        Assert.True(f.cueObj.activeSelf);
        Assert.Equal(f.ballDic[0].transform.position, f.cueObj.transform.position);
        // the cue back aims at the bottom rail: the aim line ends on the cushion, no ball chosen
        Assert.Equal(-1, f.selectBallNum);
        LineRenderer line = f.ballDic[0].transform.Find("Line").GetComponent<LineRenderer>();
        // The aim line's end point is compared to 3 decimal places.
        Assert.Equal(-1.27f, line.GetPosition(1).x, 3);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void HandAndSoundChosenInGameAreKeptAcrossARestartAndTheMajorCueNeedsABoundCue()
    {
        Phone phone = Boot.Phone("alice@t1");
        string data = Application.persistentDataPath;
        Run(phone, Practice);
        Run(phone, "click OnClick Menu_Button", "wait 0.5", "click OnClick SetUp_Button",
            "click GameUI Toggle_Left", "click GameUI Toggle_Major");
        // Turning on the major cue is refused because this phone has no bound cue.
        Assert.Contains("toastUI: 切换失败", Phone.ScreenText());
        Run(phone, "touch down 100 1200", "touch up 100 1200", "wait 0.5"); // a tap outside closes the menu
        Transform game = GameFactory.GetInstance().gameUI.transform.Find("GameUI");
        Assert.Equal(-290f, game.Find("Menu_Button").localPosition.x);
        Run(phone, "click OnClick Back_Button", "click Setting Sound", "click Setting GoOnButton");

        // The restart: a new phone for alice on the same data path.
        phone = Boot.Phone("alice@t1", data);
        Run(phone, Practice);
        game = GameFactory.GetInstance().gameUI.transform.Find("GameUI");
        Transform setUp = game.Find("BombBox/SetUp_Sprite");
        Assert.True(setUp.Find("Toggle_1/Toggle_Left").GetComponent<UIToggle>().value);
        // The amateur toggle stays on because the major cue was refused.
        Assert.True(setUp.Find("Toggle_3/Toggle_Amateur").GetComponent<UIToggle>().value);
        Assert.Equal(-290f, game.Find("Menu_Button").localPosition.x);
        Assert.Equal(0, GameFactory.GetInstance().useCue);
        Run(phone, "click OnClick Back_Button");
        // Sound was toggled before the restart and Line was not, so their sprites are expected to
        // differ.
        Assert.Equal("right", game.Find("Setting/Sound").GetComponent<UIButton>().normalSprite);
        Assert.Equal("righton", game.Find("Setting/Line").GetComponent<UIButton>().normalSprite);
        Assert.Empty(Player.Exceptions);
    }
}
