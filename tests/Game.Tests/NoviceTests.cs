/*
 * Walks the novice course from a table of steps. After each step's finger commands, the course
 * must sit at the listed step, and where a text is given that text must be on screen. WalkToTheEnd
 * runs the eleven entries in order, First through Twelfth, and each one only works from the step
 * before it. The first test ends the course and logs in again to land on the home page. The second
 * restarts with RestButton, walks the course again, and counts the server calls that the second
 * ending makes.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// A new user walks the novice course after login; its end is kept by the server, so the next login goes home.
[Collection(Boot.Collection)]
public class NoviceTests : ServerTest
{
    /// <summary>
    /// The label prefixes of the two speech-bubble panels. Steps alternate between Plan3 and Plan4
    /// text.
    /// </summary>
    const string Plan3 = "noviceCourse/Plan3/bombbox/Label: ", Plan4 = "noviceCourse/Plan4/bombbox/Label: ";
    /// <summary>
    /// Horizontal swipes at y 1000 that cross 600 px in two moves. Steps repeat them two or three
    /// times to reach the next step.
    /// </summary>
    static readonly string[] SwipeLeft = { "touch down 700 1000", "touch move 400 1000", "touch move 100 1000", "touch up 100 1000" };
    static readonly string[] SwipeRight = { "touch down 100 1000", "touch move 400 1000", "touch move 700 1000", "touch up 700 1000" };

    // each step: what the finger does, the step it leads to and the text that shows then (host/novice.txt)
    static readonly (string[] lines, NoviceCourseType step, string text)[] Steps =
    {
        (new[] { "click noviceCourse/Plan1 StartButton" }, NoviceCourseType.Second, null),
        (new[] { "click noviceCourse/Plan2 NextButton", "wait 1" }, NoviceCourseType.Third, Plan3 + "[fffc00]向左滑动"),
        (SwipeLeft.Concat(SwipeLeft).ToArray(), NoviceCourseType.Fourth, Plan4 + "点击下方提示按钮，进行"),
        (new[] { "click noviceCourse LookDown_Button", "wait 2" }, NoviceCourseType.Fifth, Plan4 + "[fffc00]点击目标球"),
        (new[] { "touch down 375 727", "touch up 375 727", "wait 0.5" }, NoviceCourseType.Sixth, Plan3 + "向右滑动"),
        (SwipeRight.Concat(SwipeRight).Append("wait 0.2").ToArray(), NoviceCourseType.Seventh, Plan4 + "点击下方按钮，返回"),
        (new[] { "click noviceCourse BackHomePage_Button", "wait 1" }, NoviceCourseType.Eighth, Plan3 + "再向左滑动"),
        (SwipeLeft.Concat(SwipeLeft).Concat(SwipeLeft).ToArray(), NoviceCourseType.Ninth, null),
        (new[] { "click noviceCourse/Plan0 Rotate_Button", "touch down 100 1000", "touch move 100 1030", "touch up 100 1030", "wait 0.5" },
            NoviceCourseType.Tenth, Plan4 + "点击下方提示按钮，[fffc00]确认击球瞄准及加塞"),
        (new[] { "click noviceCourse ReadHit_Button" }, NoviceCourseType.Eleventh, null),
        (new[] { "click noviceCourse Strike_Button", "wait 5" }, NoviceCourseType.Twelfth, null),
    };

    /// <summary>
    /// Starting from any step but First fails the first assert, because each entry expects its
    /// predecessor's state.
    /// </summary>
    static void WalkToTheEnd(Phone phone)
    {
        foreach (var s in Steps)
        {
            foreach (string line in s.lines) phone.Execute(line);
            Assert.Equal(s.step, NoviceCourse.instance.noviceType);
            if (s.text != null) Assert.Contains(s.text, Phone.ScreenText());
        }
    }

    [Fact]
    public void ANewUserWalksTheTwelveStepsToTheHomePageAndTheNextLoginSkipsTheCourse()
    {
        Phone phone = Boot.LoggedIn("newbie@t3");
        // The greeting bubble carries the user's name, so it confirms the course was opened for
        // this login.
        Assert.Contains("noviceCourse/Plan1/bombbox_Sprite/Label: [fffc00]newbie[-]，终于把您盼来了", Phone.ScreenText());
        WalkToTheEnd(phone);
        GameFactory gf = GameFactory.GetInstance();
        Assert.True(gf.noviceCourse.transform.Find("Plan7").gameObject.activeSelf);
        Assert.Equal(16, gf.ballDic.Count); // the strike's table is racked again

        phone.Execute("click noviceCourse/Plan7 EndButton");
        phone.Execute("wait 1");
        Assert.True(gf.homePageUI.activeSelf);
        Assert.False(gf.noviceCourse.activeSelf);
        Assert.Contains("homePageUI/Room/Title_Bg/UserName: newbie\n", Phone.ScreenText());
        // The end also sets the local noviceCourse preference to "1".
        Assert.Equal("1", PlayerPrefs.GetString("noviceCourse"));
        Assert.Empty(Player.Exceptions);

        // Boot gives this second login a new data folder and a new GameFactory, as for a fresh
        // process.
        Boot.LoggedIn("newbie@t3");
        Assert.True(GameFactory.GetInstance().homePageUI.activeSelf);
        Assert.False(GameFactory.GetInstance().noviceCourse.activeSelf);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void RestButtonRepeatsTheCourseFromItsFirstStepAndItsEndIsToldOnce()
    {
        Phone phone = Boot.LoggedIn("newbie@t3");
        WalkToTheEnd(phone);
        // RestButton sends the course back to First, so the same table of steps can be walked
        // again.
        phone.Execute("click noviceCourse/Plan7 RestButton");
        phone.Execute("wait 0.5");
        Assert.Equal(NoviceCourseType.First, NoviceCourse.instance.noviceType);
        Assert.Contains("noviceCourse/Plan1/bombbox_Sprite/Label: [fffc00]newbie[-]", Phone.ScreenText());
        WalkToTheEnd(phone);
        // Walking the steps alone has not marked newbie as passed on the server; only EndButton
        // reports the end.
        Assert.False(server.users["newbie"].novicePassed);
        // the repeated course's end tells the server once
        StringWriter calls = new StringWriter();
        // The log is attached just before EndButton, so only the calls that the end and the
        // following second of frames make are counted.
        lock (server) server.Log = calls;
        phone.Execute("click noviceCourse/Plan7 EndButton");
        phone.Execute("wait 1");
        lock (server) Assert.Single(calls.ToString().Split('\n'), l => l.EndsWith("getting_started_guidance | type | update"));
        Assert.Empty(Player.Exceptions);
    }
}
