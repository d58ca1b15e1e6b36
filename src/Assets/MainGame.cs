/*
 * Unity entry component for the game. On Start it disconnects SmartFox and clears the
 * player-initialised flag. getUserCode receives an '@'-separated user string, sets touch,
 * frame-rate and screen-sleep options, and builds a new PlayerModel from the string's fields.
 */
using UnityEngine;
using System;

/// <summary>
/// Unity 多人台球游戏-主入口
/// </summary>
public class MainGame : MonoBehaviour
{
    private void Awake()
    {

    }

    /// <summary>
    /// 断开服务器连接并重置玩家信息初始化标志
    /// </summary>
    private void Start()
    {
        SmartFox.disconnect();
        GameFactory.GetInstance().initPlayerModel = false;
    }

    /// <summary>
    /// 获取Android调IOS的用户信息
    /// </summary>
    /// <param name="message">用户名@memberToken</param>
    public void getUserCode(string message)
    {
        //*************退出系统重新进入，或者玩游戏中消息中断，退出游戏加载GameFactory
        if (GameStatus.getInitGame() == 0)
        {
            GameStatus.initGame();
        }
        Input.multiTouchEnabled = false;
        Application.targetFrameRate = 40;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        GameFactory.GetInstance().playerModel = new PlayerModel();
        // The fields by position are name, token, optional bleAddress and optional team_code. For
        // example, "u@t" gives two parts and both optional fields are skipped. A message with no
        // '@' gives one part, so str[1] throws IndexOutOfRangeException.
        string[] str = message.Split('@');
        GameFactory.GetInstance().playerModel.gameUserName = str[0];
        GameFactory.GetInstance().playerModel.token = str[1];
        if (str.Length >= 3 && !str[2].Equals(String.Empty))
        {
            GameFactory.GetInstance().playerModel.bleAddress = str[2];
        }
        if (str.Length == 4 && !str[3].Equals(String.Empty))
        {
            GameFactory.GetInstance().activity_hb = true;
            GameFactory.GetInstance().playerModel.team_code = str[3];
        }

    }
}
