/*
 * Applies the eight-ball rules once a shot has finished. EndStrike reads the shared GameFactory
 * singleton's GamePlayModel (potted balls, first ball struck, cushion hits, break and
 * line-free-ball flags) and the player's chosen sort. It then picks a Change outcome or ends the
 * round, either continues play or calls changeDroit, and clears the per-shot state in reInit.
 * Potted object balls are moved from ballDic to ballDicRemove, so ballDic holds the balls still on
 * the table. sortNum and myBall read ballDic to decide which balls the current player may target,
 * and the halo methods light the entry at myBallIndex in the sorted myBallList.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pot.
/// </summary>
public class Pot
{

    /// <summary>
    /// 游戏玩法model
    /// </summary>
    private GamePlayModel gamePlayModel;

    /// <summary>
    /// Ends the strike.
    /// </summary>
    public void EndStrike()
    {
        // Writes a trace of the break flag, the player's sort and the incoming change value to
        // GameBug.txt under persistentDataPath before any rule is applied. The collision ball's
        // name is logged only when one exists, because reading .name on a null collisionBall would
        // throw.
        InitGame.instance.SaveFile(Application.persistentDataPath, "GameBug.txt", "Pot=" + GameFactory.GetInstance().gamePlayModel.serveCueBall + "sort=" + GameFactory.GetInstance().playerModel.sort + "change=" + GameFactory.GetInstance().change);
        if (GameFactory.GetInstance().gamePlayModel.collisionBall != null)
        {
            InitGame.instance.SaveFile(Application.persistentDataPath, "GameBug.txt", "ball=" + GameFactory.GetInstance().gamePlayModel.collisionBall.name);
        }
        // Every later branch writes its result into GameFactory.change. Resetting it to Common
        // first means a path that sets nothing, such as a round won or lost, is left with Common.
        gamePlayModel = GameFactory.GetInstance().gamePlayModel;
        GameFactory.GetInstance().change = Change.Common;
        // Starts true. Branches that end the turn set it false, and a branch that leaves it true
        // sends the closing block down the GoOn path.
        bool changeAfter = true;//是否交换权限
        bool blackBallPut = false;//开球是否黑八进袋
        bool blackBallPot = false;//击球是否黑八进袋
        bool cuePotBall = false;//是否是白球进袋
        bool ballChooseright = true;//进袋球只有一种花色
        bool potSortRight = false;//进袋球中有选定花色
        bool roundIsOver = false;//本局已结束
        // Holds the sort of the first solid or stripe found in potBall. A later ball of the other
        // sort clears ballChooseright: potting a solid and then a stripe gives ballSort SolidBall
        // and ballChooseright false.
        PoolEightBallSort ballSort = PoolEightBallSort.Null;//第一颗进袋球花色
        //开球
        if (!GameFactory.GetInstance().gamePlayModel.serveCueBall)
        {
            //进球
            if (gamePlayModel.potBall.Count > 0)
            {
                // serveCueBall false marks the break shot. cuePotBallFrist is set inside the loop,
                // so a solid or stripe only sets GoOn when it comes before the cue ball in
                // potBall. The final result is the same either way, since a potted cue ball later
                // forces LineFreeBall.
                bool cuePotBallFrist = false;//白球是否先进洞
                foreach (GameObject obj in gamePlayModel.potBall)
                {
                    // A potted black eight is only recorded here and skipped. Its outcome is
                    // decided after the loop.
                    if (obj.transform.GetComponent<Ball>().ballModel.ballType == PoolEightBallSort.BlackEight)
                    {
                        blackBallPut = true;
                        continue;
                    }
                    else if (obj.transform.GetComponent<Ball>().ballModel.ballType == PoolEightBallSort.CueBall)
                    {
                        cuePotBallFrist = true;
                    }
                    else if (obj.transform.GetComponent<Ball>().ballModel.ballType == PoolEightBallSort.SolidBall)
                    {
                        //实心球开球
                        if (!cuePotBallFrist)
                        {
                            changeAfter = true;
                            GameFactory.GetInstance().change = Change.GoOn;
                        }
                    }
                    else if (obj.transform.GetComponent<Ball>().ballModel.ballType == PoolEightBallSort.StripeBall)
                    {
                        //花球开球
                        if (!cuePotBallFrist)
                        {
                            changeAfter = true;
                            GameFactory.GetInstance().change = Change.GoOn;
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
                //是否进黑八
                if (blackBallPut)
                {
                    // On a black potted at the break, putBlackBall is raised and the eight is
                    // placed back at a fixed point on the table. The cue ball is made kinematic
                    // with a trigger collider so physics no longer moves it.
                    GameFactory.GetInstance().gamePlayModel.putBlackBall = true;
                    GameFactory.GetInstance().ballDic[8].transform.position = new Vector3(0.7f, Config.ballHigh, 0);
                    GameFactory.GetInstance().ballDic[0].transform.GetComponent<Rigidbody>().isKinematic = true;
                    GameFactory.GetInstance().ballDic[0].transform.GetComponent<SphereCollider>().isTrigger = true;
                    // removePotBall skips numbers 0 and 8, so the black eight stays in ballDic and
                    // remains in play.
                    removePotBall();
                    //母球进黑八
                    if (cuePotBallFrist)
                    {
                        changeAfter = false;
                        // When the cue ball went down together with the black, the outcome is
                        // LineFreeBall rather than Common.
                        GameFactory.GetInstance().change = Change.LineFreeBall;
                        // Each outcome appends a label plus the change value to GameFactory.OnGUI
                        // and writes the same label to GameBug.txt. These traces do not feed back
                        // into the rules.
                        GameFactory.GetInstance().OnGUI += "开球进母球黑八" + GameFactory.GetInstance().change;
                        InitGame.instance.SaveFile(Application.persistentDataPath, "GameBug.txt", "开球进母球黑八" + GameFactory.GetInstance().change);
                    }
                    else
                    {
                        // The black alone on the break does not end the round here; it only gives
                        // a Common change.
                        changeAfter = false;
                        GameFactory.GetInstance().change = Change.Common;
                        GameFactory.GetInstance().OnGUI += "开球进黑八" + GameFactory.GetInstance().change;
                        InitGame.instance.SaveFile(Application.persistentDataPath, "GameBug.txt", "开球进黑八" + GameFactory.GetInstance().change);
                    }
                }
                //未进黑八
                else
                {
                    //进母球
                    if (cuePotBallFrist)
                    {
                        // A potted cue ball without the black still sets LineFreeBall, overriding
                        // any GoOn set inside the first loop.
                        changeAfter = false;
                        GameFactory.GetInstance().change = Change.LineFreeBall;
                        GameFactory.GetInstance().OnGUI += "开球进母球" + GameFactory.GetInstance().change;
                        InitGame.instance.SaveFile(Application.persistentDataPath, "GameBug.txt", "开球进母球" + GameFactory.GetInstance().change);
                    }
                    // Potted object balls leave ballDic for ballDicRemove. The ContainsKey check
                    // stops a ball listed twice in potBall from reaching Dictionary.Add with a
                    // duplicate key, which would throw.
                    foreach (GameObject obj in gamePlayModel.potBall)
                    {
                        if (obj.GetComponent<Ball>().ballModel.ballType == PoolEightBallSort.CueBall)
                        {
                            continue;
                        }
                        else if (!GameFactory.GetInstance().ballDicRemove.ContainsKey(obj.transform.GetComponent<Ball>().ballModel.ballNum))
                        {
                            GameFactory.GetInstance().ballDicRemove.Add(obj.transform.GetComponent<Ball>().ballModel.ballNum, GameFactory.GetInstance().ballDic[obj.transform.GetComponent<Ball>().ballModel.ballNum]);
                            GameFactory.GetInstance().ballDic.Remove(obj.transform.GetComponent<Ball>().ballModel.ballNum);
                        }
                    }
                }
            }
            //未进球
            else
            {
                //未碰球犯规
                if (GameFactory.GetInstance().gamePlayModel.collisionBall == null)
                {
                    // On a break with nothing potted, hitting no ball gives LineFreeBall. Fewer
                    // than four entries in edgeBallNum also gives LineFreeBall, and anything else
                    // is a Common change.
                    changeAfter = false;
                    GameFactory.GetInstance().change = Change.LineFreeBall;
                    GameFactory.GetInstance().OnGUI += "开球未碰球" + GameFactory.GetInstance().change;
                    InitGame.instance.SaveFile(Application.persistentDataPath, "GameBug.txt", "开球未碰球" + GameFactory.GetInstance().change);
                }
                else if (gamePlayModel.edgeBallNum.Count < 4)
                {
                    changeAfter = false;
                    GameFactory.GetInstance().change = Change.LineFreeBall;
                    GameFactory.GetInstance().OnGUI += "开球球碰库边小于四" + GameFactory.GetInstance().change;
                    InitGame.instance.SaveFile(Application.persistentDataPath, "GameBug.txt", "开球球碰库边小于四" + GameFactory.GetInstance().change);
                }
                else
                {
                    changeAfter = false;
                    GameFactory.GetInstance().change = Change.Common;
                    GameFactory.GetInstance().OnGUI += "开球未进球" + GameFactory.GetInstance().change;
                    InitGame.instance.SaveFile(Application.persistentDataPath, "GameBug.txt", "开球未进球" + GameFactory.GetInstance().change);
                }
            }
        }

        //***************
        //线后自由球
        else if (GameFactory.GetInstance().gamePlayModel.lineFreeRuleBool)
        {
            // lineFreeRuleBool is tested before any collision check, so once it is set the shot
            // ends in FreeBall whatever was struck or potted. Potted object balls are still taken
            // off the table.
            changeAfter = false;
            GameFactory.GetInstance().change = Change.FreeBall;
            GameFactory.GetInstance().OnGUI += "线后自由球先击打到线后球" + GameFactory.GetInstance().change;
            InitGame.instance.SaveFile(Application.persistentDataPath, "GameBug.txt", "线后自由球先击打到线后球" + GameFactory.GetInstance().change);
            removePotBall();
        }
        //未打到球犯规
        else if (GameFactory.GetInstance().gamePlayModel.collisionBall == null)
        {
            // A normal shot with no first contact is a foul that gives FreeBall.
            changeAfter = false;
            GameFactory.GetInstance().change = Change.FreeBall;
            GameFactory.GetInstance().OnGUI += "击球未碰球" + GameFactory.GetInstance().change;
            InitGame.instance.SaveFile(Application.persistentDataPath, "GameBug.txt", "击球未碰球" + GameFactory.GetInstance().change);
        }
        //击球黑八
        else if (gamePlayModel.collisionBall.GetComponent<Ball>().ballModel.ballType == PoolEightBallSort.BlackEight)
        {
            //进球
            if (gamePlayModel.potBall.Count > 0)
            {
                // Scans the potted balls once, setting blackBallPot, cuePotBall, ballSort,
                // ballChooseright and potSortRight. potSortRight turns true as soon as any potted
                // ball matches playerModel.sort, so with sort Null it stays false. collisionBall
                // is non-null in this branch because the previous branch caught null.
                for (int i = 0; i < gamePlayModel.potBall.Count; i++)
                {
                    if (gamePlayModel.potBall[i].GetComponent<Ball>().ballModel.ballType == PoolEightBallSort.BlackEight)
                    {
                        blackBallPot = true;
                    }
                    if (gamePlayModel.potBall[i].GetComponent<Ball>().ballModel.ballType == PoolEightBallSort.CueBall)
                    {
                        cuePotBall = true;
                    }
                    else if (gamePlayModel.potBall[i].transform.GetComponent<Ball>().ballModel.ballType == PoolEightBallSort.SolidBall)
                    {
                        if (ballSort == PoolEightBallSort.Null)
                        {
                            ballSort = PoolEightBallSort.SolidBall;
                        }
                        else if (ballSort == PoolEightBallSort.StripeBall)
                        {
                            ballChooseright = false;
                        }
                        if (GameFactory.GetInstance().playerModel.sort == PoolEightBallSort.SolidBall)
                        {
                            potSortRight = true;
                        }
                    }
                    else if (gamePlayModel.potBall[i].transform.GetComponent<Ball>().ballModel.ballType == PoolEightBallSort.StripeBall)
                    {
                        if (ballSort == PoolEightBallSort.Null)
                        {
                            ballSort = PoolEightBallSort.StripeBall;
                        }
                        else if (ballSort == PoolEightBallSort.SolidBall)
                        {
                            ballChooseright = false;
                        }
                        if (GameFactory.GetInstance().playerModel.sort == PoolEightBallSort.StripeBall)
                        {
                            potSortRight = true;
                        }
                    }
                }
                //进黑八
                if (blackBallPot)
                {
                    // Potting the black ends the round in all three cases below. The losing cases
                    // show the wuRuFoul toast and name playerModelAnother's uid as winner.
                    // roundIsOver then keeps the closing block from calling changeDroit a second
                    // time.
                    if (GameFactory.GetInstance().playerModel.sort == PoolEightBallSort.Null)
                    {
                        GameFactory.GetInstance().OnGUI += "未定球进黑八输球";
                        InitGame.instance.SaveFile(Application.persistentDataPath, "GameBug.txt", "未定球进黑八输球" + GameFactory.GetInstance().change);
                        GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().showToast(StringConfig.wuRuFoul);
                        // winnerUsercode is set before roundOver runs.
                        GameFactory.GetInstance().gamePlayModel.winnerUsercode = GameFactory.GetInstance().playerModelAnother.uid;
                        GameFactory.GetInstance().roundOver();
                        roundIsOver = true;
                        changeAfter = false;
                    }
                    //有剩余花色则犯规输
                    else if (sortNum())
                    {
                        // sortNum checks ballDic, and this branch has removed nothing from it yet.
                        // Balls potted on this shot therefore still count as remaining, so potting
                        // the last solid together with the black loses the round.
                        GameFactory.GetInstance().OnGUI += "有剩余花色进黑八输球";
                        InitGame.instance.SaveFile(Application.persistentDataPath, "GameBug.txt", "有剩余花色进黑八输球" + GameFactory.GetInstance().change);
                        GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().showToast(StringConfig.wuRuFoul);
                        GameFactory.GetInstance().gamePlayModel.winnerUsercode = GameFactory.GetInstance().playerModelAnother.uid;
                        GameFactory.GetInstance().roundOver();
                        roundIsOver = true;
                        changeAfter = false;
                    }
                    else
                    {
                        // Once no ball of the player's sort is left, the black alone wins for
                        // playerModel.uid, while black plus cue ball loses.
                        if (cuePotBall)
                        {
                            GameFactory.GetInstance().OnGUI += "进白球进黑八输球";
                            InitGame.instance.SaveFile(Application.persistentDataPath, "GameBug.txt", "进白球进黑八输球" + GameFactory.GetInstance().change);
                            GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().showToast(StringConfig.wuRuFoul);
                            GameFactory.GetInstance().gamePlayModel.winnerUsercode = GameFactory.GetInstance().playerModelAnother.uid;
                        }
                        else
                        {
                            GameFactory.GetInstance().OnGUI += "进黑八赢球";
                            InitGame.instance.SaveFile(Application.persistentDataPath, "GameBug.txt", "进黑八赢球" + GameFactory.GetInstance().change);
                            GameFactory.GetInstance().gamePlayModel.winnerUsercode = GameFactory.GetInstance().playerModel.uid;
                        }
                        // change is not reassigned on these paths, so it stays Common from the
                        // reset at the top.
                        GameFactory.GetInstance().roundOver();
                        roundIsOver = true;
                        changeAfter = false;
                    }
                }
                //未进黑八
                else
                {
                    // When the black was struck first but not potted, the result is FreeBall
                    // whether or not the cue ball went in. Potted object balls are then removed
                    // from the table.
                    if (cuePotBall)
                    {
                        changeAfter = false;
                        GameFactory.GetInstance().change = Change.FreeBall;
                        GameFactory.GetInstance().OnGUI += "打进母球自由球" + GameFactory.GetInstance().change;
                        InitGame.instance.SaveFile(Application.persistentDataPath, "GameBug.txt", "打进母球自由球" + GameFactory.GetInstance().change);
                    }
                    else
                    {
                        changeAfter = false;
                        GameFactory.GetInstance().change = Change.FreeBall;
                        GameFactory.GetInstance().OnGUI += "先碰黑八未进球" + GameFactory.GetInstance().change;
                        InitGame.instance.SaveFile(Application.persistentDataPath, "GameBug.txt", "先碰黑八未进球" + GameFactory.GetInstance().change);
                    }
                    removePotBall();
                }
            }
            //未进球
            else
            {
                //没有碰库也犯规
                if (GameFactory.GetInstance().gamePlayModel.edgeBallNum.Count > 0)
                {
                    // Nothing was potted after hitting the black first. With no cushion contact
                    // the result is FreeBall. With cushion contact it is FreeBall while the player
                    // has no sort or still has balls of it, and a Common change only when no ball
                    // of the player's sort remains in ballDic.
                    if (GameFactory.GetInstance().playerModel.sort == PoolEightBallSort.Null)
                    {
                        changeAfter = false;
                        GameFactory.GetInstance().change = Change.FreeBall;
                        GameFactory.GetInstance().OnGUI += "未选花色先碰黑八自由球" + GameFactory.GetInstance().change;
                        InitGame.instance.SaveFile(Application.persistentDataPath, "GameBug.txt", "未选花色先碰黑八自由球" + GameFactory.GetInstance().change);
                    }
                    //先碰黑八犯规自由球
                    else if (sortNum())
                    {
                        changeAfter = false;
                        GameFactory.GetInstance().change = Change.FreeBall;
                        GameFactory.GetInstance().OnGUI += "有剩余花色先碰黑八自由球" + GameFactory.GetInstance().change;
                        InitGame.instance.SaveFile(Application.persistentDataPath, "GameBug.txt", "有剩余花色先碰黑八自由球" + GameFactory.GetInstance().change);
                    }
                    //球剩余黑八碰库交换
                    else
                    {
                        changeAfter = false;
                        GameFactory.GetInstance().change = Change.Common;
                        GameFactory.GetInstance().OnGUI += "先碰黑八只剩黑八普通交换" + GameFactory.GetInstance().change;
                        InitGame.instance.SaveFile(Application.persistentDataPath, "GameBug.txt", "先碰黑八只剩黑八普通交换" + GameFactory.GetInstance().change);
                    }
                }
                else
                {
                    changeAfter = false;
                    GameFactory.GetInstance().change = Change.FreeBall;
                    GameFactory.GetInstance().OnGUI += "先碰黑八未碰库" + GameFactory.GetInstance().change;
                    InitGame.instance.SaveFile(Application.persistentDataPath, "GameBug.txt", "先碰黑八未碰库" + GameFactory.GetInstance().change);
                }
            }
        }
        //击球非黑八
        else
        {
            //有进球
            if (gamePlayModel.potBall.Count > 0)
            {
                // The same scan as in the black-first branch, now for a first contact with a solid
                // or stripe.
                for (int i = 0; i < gamePlayModel.potBall.Count; i++)
                {
                    if (gamePlayModel.potBall[i].GetComponent<Ball>().ballModel.ballType == PoolEightBallSort.BlackEight)
                    {
                        blackBallPot = true;
                    }
                    if (gamePlayModel.potBall[i].GetComponent<Ball>().ballModel.ballType == PoolEightBallSort.CueBall)
                    {
                        cuePotBall = true;
                    }
                    else if (gamePlayModel.potBall[i].transform.GetComponent<Ball>().ballModel.ballType == PoolEightBallSort.SolidBall)
                    {
                        if (ballSort == PoolEightBallSort.Null)
                        {
                            ballSort = PoolEightBallSort.SolidBall;
                        }
                        else if (ballSort == PoolEightBallSort.StripeBall)
                        {
                            ballChooseright = false;
                        }
                        if (GameFactory.GetInstance().playerModel.sort == PoolEightBallSort.SolidBall)
                        {
                            potSortRight = true;
                        }
                    }
                    else if (gamePlayModel.potBall[i].transform.GetComponent<Ball>().ballModel.ballType == PoolEightBallSort.StripeBall)
                    {
                        if (ballSort == PoolEightBallSort.Null)
                        {
                            ballSort = PoolEightBallSort.StripeBall;
                        }
                        else if (ballSort == PoolEightBallSort.SolidBall)
                        {
                            ballChooseright = false;
                        }
                        if (GameFactory.GetInstance().playerModel.sort == PoolEightBallSort.StripeBall)
                        {
                            potSortRight = true;
                        }
                    }
                }
                //击打球进黑八
                if (blackBallPot)
                {
                    // Potting the black after first striking another ball loses the round,
                    // regardless of which balls remain.
                    GameFactory.GetInstance().OnGUI += "先击其他球进黑八输球";
                    InitGame.instance.SaveFile(Application.persistentDataPath, "GameBug.txt", "先击其他球进黑八输球" + GameFactory.GetInstance().change);
                    GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().showToast(StringConfig.wuRuFoul);
                    GameFactory.GetInstance().gamePlayModel.winnerUsercode = GameFactory.GetInstance().playerModelAnother.uid;
                    GameFactory.GetInstance().roundOver();
                    roundIsOver = true;
                    changeAfter = false;
                }
                //未进黑八
                else
                {
                    if (cuePotBall)
                    {
                        // A potted cue ball here gives FreeBall before any sort assignment is
                        // considered, so an open table stays open.
                        changeAfter = false;
                        GameFactory.GetInstance().change = Change.FreeBall;
                        GameFactory.GetInstance().OnGUI += "进母球自由球" + GameFactory.GetInstance().change;
                        InitGame.instance.SaveFile(Application.persistentDataPath, "GameBug.txt", "进母球自由球" + GameFactory.GetInstance().change);
                    }
                    //新打球
                    else if (GameFactory.GetInstance().playerModel.sort == PoolEightBallSort.Null)
                    {
                        //进一种花色球,点亮花色
                        if (ballChooseright)
                        {
                            //进球为第一碰撞球
                            if (ballSort == gamePlayModel.collisionBall.GetComponent<Ball>().ballModel.ballType)
                            {
                                GameFactory.GetInstance().playerModel.sort = ballSort;
                                GameFactory.GetInstance().chooseColor();
                            }
                            else
                            {
                                changeAfter = false;
                                GameFactory.GetInstance().change = Change.Common;
                            }
                        }
                        //两种花色球
                        else
                        {
                            // When both sorts were potted, the first ball struck decides the
                            // player's sort, and changeAfter stays true.
                            GameFactory.GetInstance().playerModel.sort = gamePlayModel.collisionBall.GetComponent<Ball>().ballModel.ballType;
                            GameFactory.GetInstance().chooseColor();
                        }
                    }
                    else
                    {
                        //第一碰撞球不是选中花色
                        if (gamePlayModel.collisionBall.GetComponent<Ball>().ballModel.ballType != GameFactory.GetInstance().playerModel.sort)
                        {
                            // With a sort already chosen, a wrong first contact gives FreeBall,
                            // and a right first contact with none of the player's balls potted
                            // gives Common. A right contact that pots one of the player's balls
                            // leaves changeAfter true.
                            changeAfter = false;
                            GameFactory.GetInstance().change = Change.FreeBall;
                            GameFactory.GetInstance().OnGUI += "第一个碰撞球非选中花色=" + GameFactory.GetInstance().change;
                            InitGame.instance.SaveFile(Application.persistentDataPath, "GameBug.txt", "第一个碰撞球非选中花色" + GameFactory.GetInstance().change);
                        }
                        //进的球没选中花色
                        else if (!potSortRight)
                        {
                            changeAfter = false;
                            GameFactory.GetInstance().change = Change.Common;
                            GameFactory.GetInstance().OnGUI += "进的球无选中花色=" + GameFactory.GetInstance().change;
                            InitGame.instance.SaveFile(Application.persistentDataPath, "GameBug.txt", "进的球无选中花色" + GameFactory.GetInstance().change);
                        }
                    }
                    // Runs for every non-losing outcome in this branch, so potted object balls
                    // leave ballDic even after a foul.
                    foreach (GameObject obj in gamePlayModel.potBall)
                    {
                        if (obj.transform.GetComponent<Ball>().ballModel.ballType == PoolEightBallSort.CueBall)
                        {
                            continue;
                        }
                        else if (!GameFactory.GetInstance().ballDicRemove.ContainsKey(obj.transform.GetComponent<Ball>().ballModel.ballNum))
                        {
                            GameFactory.GetInstance().ballDicRemove.Add(obj.transform.GetComponent<Ball>().ballModel.ballNum, GameFactory.GetInstance().ballDic[obj.transform.GetComponent<Ball>().ballModel.ballNum]);
                            GameFactory.GetInstance().ballDic.Remove(obj.transform.GetComponent<Ball>().ballModel.ballNum);
                        }
                    }
                }
            }
            //未进球
            else
            {
                //未选花色
                if (GameFactory.GetInstance().playerModel.sort == PoolEightBallSort.Null)
                {
                    //碰库普通交换
                    if (GameFactory.GetInstance().gamePlayModel.edgeBallNum.Count > 0)
                    {
                        // Nothing potted on an open table: cushion contact makes it a Common
                        // change, and no cushion contact makes it FreeBall.
                        changeAfter = false;
                        GameFactory.GetInstance().change = Change.Common;
                        GameFactory.GetInstance().OnGUI += "没进球普通交换" + GameFactory.GetInstance().change;
                        InitGame.instance.SaveFile(Application.persistentDataPath, "GameBug.txt", "没进球普通交换" + GameFactory.GetInstance().change);
                    }
                    //自由球
                    else
                    {
                        changeAfter = false;
                        GameFactory.GetInstance().change = Change.FreeBall;
                        GameFactory.GetInstance().OnGUI += "没进球没碰库自由球" + GameFactory.GetInstance().change;
                        InitGame.instance.SaveFile(Application.persistentDataPath, "GameBug.txt", "没进球没碰库自由球" + GameFactory.GetInstance().change);
                    }
                }
                //已选花色
                else if (GameFactory.GetInstance().playerModel.sort == GameFactory.GetInstance().gamePlayModel.collisionBall.GetComponent<Ball>().ballModel.ballType)
                {
                    // Nothing potted after a correct first contact: a cushion hit gives an
                    // ordinary Common change, and no cushion hit is a FreeBall foul.
                    if (GameFactory.GetInstance().gamePlayModel.edgeBallNum.Count > 0)
                    {
                        //交换
                        changeAfter = false;//普通交换
                        GameFactory.GetInstance().change = Change.Common;
                        GameFactory.GetInstance().OnGUI += "第一碰撞球为选定未进球普通交换" + GameFactory.GetInstance().change;
                        InitGame.instance.SaveFile(Application.persistentDataPath, "GameBug.txt", "第一碰撞球为选定未进球普通交换" + GameFactory.GetInstance().change);
                    }
                    else
                    {
                        //交换
                        changeAfter = false;//自由球
                        GameFactory.GetInstance().change = Change.FreeBall;
                        GameFactory.GetInstance().OnGUI += "第一碰撞球为选定未碰库自由球" + GameFactory.GetInstance().change;
                        InitGame.instance.SaveFile(Application.persistentDataPath, "GameBug.txt", "第一碰撞球为选定未碰库自由球" + GameFactory.GetInstance().change);
                    }
                }
                //已选花色但不是选定花色
                else
                {
                    // The first contact was not the player's sort, which gives FreeBall whether or
                    // not a cushion was hit.
                    changeAfter = false;
                    //自由球
                    GameFactory.GetInstance().change = Change.FreeBall;
                    GameFactory.GetInstance().OnGUI += "第一碰撞球非选定花色自由球" + GameFactory.GetInstance().change;
                    InitGame.instance.SaveFile(Application.persistentDataPath, "GameBug.txt", "第一碰撞球非选定花色自由球" + GameFactory.GetInstance().change);
                }
            }
        }
        //开球进黑八同样交换球权
        {
            //换取球权
            if (changeAfter)
            {
                // This unlabelled block runs after every branch above. With changeAfter still
                // true, both play-mode fields return to ChooseBall and change becomes GoOn.
                GameFactory.GetInstance().playMode = PlayMode.ChooseBall;
                GameFactory.GetInstance().playModeBefore = PlayMode.ChooseBall;
                GameFactory.GetInstance().change = Change.GoOn;
                // Setting serveCueBall true means later calls to EndStrike skip the break rules.
                GameFactory.GetInstance().gamePlayModel.serveCueBall = true;
                GameFactory.GetInstance().changeDroit();
            }
            //犯规（本局已结束时roundOver()中已经包含了交换球权，不用重复交换）
            else if (!roundIsOver)
            {
                //犯规显示
                if (GameFactory.GetInstance().change == Change.FreeBall)
                {
                    // The toast follows the change chosen above: FreeBall, LineFreeBall and Common
                    // each show their own StringConfig text.
                    GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().showToast(StringConfig.jiQiuFoul);
                }
                else if (GameFactory.GetInstance().change == Change.LineFreeBall)
                {
                    GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().showToast(StringConfig.kaiQiuFoul);
                }
                else if (GameFactory.GetInstance().change == Change.Common)
                {
                    GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().showToast(StringConfig.changGui);
                }
                //还原自由球
                if (GameFactory.GetInstance().change == Change.FreeBall || GameFactory.GetInstance().change == Change.LineFreeBall)
                {
                    //还原剩余母球
                    GameFactory.GetInstance().ballDic[0].transform.position = new Vector3(-1.2f, Config.ballHigh, 0);
                }
                // Fouls and ordinary changes also end break handling, the same as the GoOn path.
                GameFactory.GetInstance().gamePlayModel.serveCueBall = true;
                GameFactory.GetInstance().changeDroit();
            }
        }

        // Runs on every path, including a finished round, so the next shot starts with no
        // collision ball, no cushion hits and no potted balls.
        reInit();
    }

    /// <summary>
    /// 每一杆碰撞结束后需要原始化的参数
    /// </summary>
    private void reInit()
    {
        // EndStrike treats a null collisionBall as "no ball struck", so a stale value here would
        // hide that foul on the next shot.
        gamePlayModel.collisionBall = null;//碰撞球
        // Appends the now-null collision ball to OnGUI as a trace line.
        GameFactory.GetInstance().OnGUI += "reInit=" + gamePlayModel.collisionBall;
        gamePlayModel.edgeBallNum.Clear();//碰库球
        gamePlayModel.potBall.Clear();//进的球
        // Clears the stored spin in both GameFactory and the RotateBall component on gameUI, so
        // the two stay in step.
        GameFactory.GetInstance().rotateBallPos = Vector3.zero;
        GameFactory.GetInstance().gameUI.GetComponent<RotateBall>().rotateBall = Vector3.zero;
        GameFactory.GetInstance().gamePlayModel.cueBallExceed = false;//母球移除台球桌
        // Clearing this flag limits the FreeBall branch it forces in EndStrike to a single shot.
        GameFactory.GetInstance().gamePlayModel.lineFreeRuleBool = false;//线后自由球初始化
    }

    /// <summary>
    /// 进袋球移出台面（母球和黑八除外）
    /// </summary>
    private void removePotBall()
    {
        foreach (GameObject obj in gamePlayModel.potBall)
        {
            // Numbers 0 and 8 are skipped, which keeps the cue ball and the black eight in
            // ballDic.
            int num = obj.GetComponent<Ball>().ballModel.ballNum;
            // ballDic.Remove returns true only when the number was still present, so a ball listed
            // twice in potBall is handled once.
            if (num != 0 && num != 8 && GameFactory.GetInstance().ballDic.Remove(num))
            {
                // Indexer assignment overwrites an existing key instead of throwing the way
                // Dictionary.Add would.
                GameFactory.GetInstance().ballDicRemove[num] = obj;
            }
        }
    }

    /// <summary>
    /// Checks the num.判断台面是否还有选中花色
    /// </summary>
    /// <returns><c>true</c>, if num was checked, <c>false</c> otherwise.</returns>
    public static bool sortNum()
    {
        // Returns true if at least one ball left in ballDic has the player's sort; the loop
        // carries on after the first match. With sort StripeBall and only solids and the black
        // left, it returns false.
        bool numNot = false;
        foreach (GameObject obj in GameFactory.GetInstance().ballDic.Values)
        {
            if (obj.GetComponent<Ball>().ballModel.ballType == GameFactory.GetInstance().playerModel.sort)
            {
                numNot = true;
            }
        }
        return numNot;
    }

    /// <summary>
    /// Mies the ball.找出顺序的球
    /// </summary>
    public static void myBall()
    {
        // Rebuilds the candidate list from scratch and resets the selection to the first entry.
        GameFactory.GetInstance().myBallList.Clear();
        GameFactory.GetInstance().myBallIndex = 0;
        //找出所有球
        foreach (GameObject obj in GameFactory.GetInstance().ballDic.Values)
        {
            // The cue ball is never a candidate. On an open table every other ball except the
            // black qualifies. With a sort chosen, only that sort qualifies while any of it
            // remains, and after that only the black.
            if (obj.GetComponent<Ball>().ballModel.ballType == PoolEightBallSort.CueBall)
            {
                continue;
            }
            else if (GameFactory.GetInstance().playerModel.sort == PoolEightBallSort.Null)
            {
                if (obj.GetComponent<Ball>().ballModel.ballType != PoolEightBallSort.BlackEight)
                {
                    GameFactory.GetInstance().myBallList.Add(obj);
                }
            }
            else if (GameFactory.GetInstance().playerModel.sort == PoolEightBallSort.SolidBall)
            {
                if (Pot.sortNum())
                {
                    if (obj.GetComponent<Ball>().ballModel.ballType == PoolEightBallSort.SolidBall)
                    {
                        GameFactory.GetInstance().myBallList.Add(obj);
                    }
                }
                else
                {
                    if (obj.GetComponent<Ball>().ballModel.ballType == PoolEightBallSort.BlackEight)
                    {
                        GameFactory.GetInstance().myBallList.Add(obj);
                    }
                }
            }
            else if (GameFactory.GetInstance().playerModel.sort == PoolEightBallSort.StripeBall)
            {
                if (Pot.sortNum())
                {
                    if (obj.GetComponent<Ball>().ballModel.ballType == PoolEightBallSort.StripeBall)
                    {
                        GameFactory.GetInstance().myBallList.Add(obj);
                    }
                }
                else
                {
                    if (obj.GetComponent<Ball>().ballModel.ballType == PoolEightBallSort.BlackEight)
                    {
                        GameFactory.GetInstance().myBallList.Add(obj);
                    }
                }
            }
        }
        List<GameObject> objChange = new List<GameObject>();
        //排序
        for (int i = 0; i < GameFactory.GetInstance().myBallList.Count - 1; i++)
        {
            for (int j = 0; j < GameFactory.GetInstance().myBallList.Count - 1 - i; j++)
            {
                if (GameFactory.GetInstance().myBallList[j].transform.position.z < GameFactory.GetInstance().myBallList[j + 1].transform.position.z)
                {
                    var change = GameFactory.GetInstance().myBallList[j + 1];
                    GameFactory.GetInstance().myBallList[j + 1] = GameFactory.GetInstance().myBallList[j];
                    GameFactory.GetInstance().myBallList[j] = change;
                }
            }
        }
    }
    /// <summary>
    /// Balls the halo show.选中球光环显示
    /// </summary>
    public static void ballHaloShow()
    {
        if (GameFactory.GetInstance().myBallList.Count > 0)
        {
            // Turns on the child named Halo under the ball at myBallIndex. Only an empty list is
            // checked, so myBallIndex must already be less than the list's Count.
            GameFactory.GetInstance().myBallList[GameFactory.GetInstance().myBallIndex].transform.FindChild("Halo").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Balls the halo hide.选中球光环消失
    /// </summary>
    public static void ballHaloHide()
    {
        if (GameFactory.GetInstance().myBallList.Count > 0)
        {
            // The counterpart of ballHaloShow. Call it before changing myBallIndex or rebuilding
            // myBallList, otherwise the old halo stays lit on a ball that is no longer indexed.
            GameFactory.GetInstance().myBallList[GameFactory.GetInstance().myBallIndex].transform.FindChild("Halo").gameObject.SetActive(false);
        }
    }
}
