using UnityEngine;

// An online game at the table from the tests' side: the phone's user against a SecondPlayer, the shots judged by
// the game's Pot, a game played to its end.
public static class Table
{
    public static void Run(Phone phone, params string[] lines)
    {
        foreach (string line in lines) phone.Execute(line);
    }

    // runs frames until the screen shows the toast (at most 8 s)
    public static bool Toasts(Phone phone, string toast)
    {
        // 80 × 0.1 s = 8 s. The wait runs in the increment, so the screen is checked before the
        // first wait.
        for (int i = 0; i < 80; i++, phone.Execute("wait 0.1"))
            if (Phone.ScreenText().Contains("toastUI: " + toast.Replace("\n", "\\n") + "\n")) return true;
        return false;
    }

    // the phone's user at the table against the second player; with phoneBreaks the phone waited first and breaks
    public static Phone AtTheTable(string user, string other, bool phoneBreaks, out SecondPlayer second, string room = "hb_room")
    {
        Phone phone = Boot.LoggedIn(user);
        string button = room == "hb_room" ? "HBGame_Button" : "GoldGame_Button";
        // Clicking first makes the phone the one waiting when the second player joins. Otherwise
        // the second player waits first.
        if (phoneBreaks) Run(phone, "click homePageUI/HomePageOnClick " + button, "wait 0.1");
        second = new SecondPlayer(other, "t9");
        second.Call("smartJoinRoom", room);
        second.Call("smartExtension", "match", "gameType", room);
        if (!phoneBreaks) Run(phone, "click homePageUI/HomePageOnClick " + button);
        Run(phone, "wait 1.2");
        return phone;
    }

    // Pot judges the phone user's shot from the balls it was given: broken = after the break, first = the ball hit first (-1 none)
    public static void Judge(Phone phone, bool broken, PoolEightBallSort sort, int first, int cushions, params int[] potted)
    {
        GameFactory f = GameFactory.GetInstance();
        f.gamePlayModel.serveCueBall = broken;
        f.playerModel.sort = sort;
        // For SolidBall, balls 1–7 move to ballDicRemove, so the group counts as cleared and the 8
        // is the ball to pot.
        if (sort == PoolEightBallSort.SolidBall)
            for (int b = 1; b < 8; b++)
            {
                f.ballDicRemove[b] = f.ballDic[b];
                f.ballDic.Remove(b);
            }
        f.gamePlayModel.collisionBall = first < 0 ? null : f.ballDic[first];
        foreach (int b in potted) f.gamePlayModel.potBall.Add(f.ballDic[b]);
        // Balls 9 onward count as the rail hits, so cushions can be at most 7.
        for (int b = 9; b < 9 + cushions; b++) f.gamePlayModel.edgeBallNum.Add(f.ballDic[b]);
        f.pot.EndStrike();
    }

    // the game's last rack: the phone's user pots the 8 after its group, else the second player wins the rack
    public static void PlayToTheEnd(Phone phone, SecondPlayer other, bool phoneWins)
    {
        // After the break: the 8 hit first and potted.
        if (phoneWins) Judge(phone, true, PoolEightBallSort.SolidBall, 8, 0, 8);
        else other.Call("smartRoundOver", GameFactory.GetInstance().roomModel.roomNumber, other.user);
        Run(phone, "wait 0.5");
    }
}
