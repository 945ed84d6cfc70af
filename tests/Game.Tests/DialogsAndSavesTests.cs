/*
 * Plays the game through scene paths, clicks, native messages and frames of game time, then checks
 * dialogs, the top bar and saved state. ComeBackAfter quits, moves the saved exit time back and
 * loads again, so the idle income and promotion tests can choose how long the player was away.
 * PaidFor accepts a shown amount equal to the rate times the seconds away, or up to two seconds
 * fewer, since the start takes time. Labels are compared as the game shows them, in its own
 * language.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// The idle income, promotion, settings and overview dialogs, the top bar, and what a new start
/// brings back.
/// </summary>
public class DialogsAndSavesTests
{
    /// <summary>
    /// Paths for GameObject.Find: the first floor in the scene, and dialogs under the UI canvas.
    /// </summary>
    const string FLOOR1 = "SceneView/sceneView/corridors(Clone)";
    const string IDLE = "UICanvas/IdleIncomeDialog(Clone)/";
    const string SETTING = "UICanvas/SettingDialog(Clone)/";
    const string PROMOTE = "UICanvas/PromoteDialog(Clone)/";
    const string DOUBLE = "UICanvas/DoubleIdleIncomeDialog(Clone)";

    [Fact]
    public void IdleIncomeDialogShowsRateTimesSecondsAwayAndClosingAddsThem()
    {
        BigDecimal rate = StartWithAnIdleIncome();
        ComeBackAfter(3600);
        // PaidFor fixes the seconds actually paid for, so the later sums use the exact amount.
        BigDecimal idle = PaidFor(rate, Game.Text(IDLE + "coin"));
        // The video option offers twice the idle amount.
        Assert.Equal((idle * 2).ToString(), Game.Text(IDLE + "doubleCoin"));
        BigDecimal before = Game.Coins();
        Game.Click(IDLE + "closeBtn");
        // Coins are compared after a short frame, once the closing has paid out.
        Game.Frames(0.2f);
        Assert.Equal(before + idle, Game.Coins());
    }

    [Fact]
    public void IdleIncomeVideoFailureLetsTheButtonTryAgainAndSuccessPaysTwiceInAllOnReceive()
    {
        BigDecimal rate = StartWithAnIdleIncome();
        ComeBackAfter(7200);
        BigDecimal idle = PaidFor(rate, Game.Text(IDLE + "coin"));
        Game.Click(IDLE + "showVedio");
        // A click disables the button until the video result comes back.
        Assert.False(Button(IDLE + "showVedio").interactable);
        Game.Native("RewardVideoFailure", "IdleIncome");
        Game.Frames(0.2f);
        // A failed video shows a toast and enables the button again.
        Assert.Equal("广告展示失败！", Game.Text("UICanvas/Toast(Clone)/toastText"));
        Assert.True(Button(IDLE + "showVedio").interactable);

        Game.Click(IDLE + "showVedio");
        BigDecimal before = Game.Coins();
        Game.Native("RewardVideoSuccess", "IdleIncome");
        Game.Frames(0.2f);
        // Kept so the test can check later that receiving destroys the dialog; Unity's == null is
        // true for a destroyed object.
        GameObject doubleDialog = GameObject.Find(DOUBLE);
        Assert.Equal(idle.ToString(), Game.Text(DOUBLE + "/noDoubleCoins"));
        Assert.Equal((idle * 2).ToString(), Game.Text(DOUBLE + "/toDoubleCoins"));
        Game.Click(DOUBLE + "/receive");
        Game.Frames(0.2f);
        Assert.True(doubleDialog == null);
        // Twice the idle amount is paid in all, not the idle amount plus twice it.
        Assert.Equal(before + idle * 2, Game.Coins());
    }

    [Fact]
    public void PromotionVideoDoublesCarSalesForFourHoursAndGoesOnAfterARestart()
    {
        Game.Start();
        Game.Click(IDLE + "closeBtn");
        Game.Click("CorridorBottom/useCoinBtn");
        Game.Click("StartBottomDialog/ascension");
        Game.Frames(0.2f);
        Game.Click(PROMOTE + "showVedio");
        Game.Native("RewardVideoSuccess", "Promote");
        Game.Frames(1.5f);
        // 1.5 s after the success, the countdown shows four hours less one second.
        Assert.Equal("03:59:59", Game.Text(PROMOTE + "time"));
        Assert.True(PlayerPrefsUtil.GetBool("msg.game.promote.doubleincome.state"));

        Game.Click(FLOOR1 + "/miner(Clone)");
        // 8 s for the miner and 15 s for the elevator; no coins arrive until the car sells.
        Game.Frames(8);
        Game.Click("Elevator/ElevatorButton");
        Game.Frames(15);
        Assert.Equal(0, Game.Coins());
        Game.Click("Car/Car");
        Game.Frames(8);
        // The car's sale is doubled while the promotion is on.
        Assert.Equal(CorridorGameModel.Instance.Alldatas()[0].OnceAddCoins * 2, Game.Coins());

        float left = CarViewModels.remainingTime;
        // About 32.5 s of frames have passed since the video, and the range leaves room for when
        // the countdown began.
        Assert.InRange(left, 14400 - 33, 14400 - 25);
        Game.Restart();
        Assert.True(PlayerPrefsUtil.GetBool("msg.game.promote.doubleincome.state"));
        // The remaining time goes on from the save, losing at most 2 s over the restart.
        Assert.InRange(CarViewModels.remainingTime, left - 2, left);
    }

    [Fact]
    public void PromotionVideosAddFourHoursToWhatIsLeftUpToALockAndAFailureFreesTheButton()
    {
        Game.Start();
        Game.Click(IDLE + "closeBtn");
        Game.Click("StartBottomDialog/ascension");
        Game.Frames(0.2f);
        Game.Click(PROMOTE + "showVedio");
        Game.Native("RewardVideoFailure", "Promote");
        Game.Frames(0.5f);
        Assert.Equal("广告展示失败！", Game.Text("UICanvas/Toast(Clone)/toastText"));
        // A failed video adds no time.
        Assert.Equal(0, CarViewModels.remainingTime);
        for (int video = 1; video <= 3; video++)
        {
            Assert.True(Button(PROMOTE + "showVedio").interactable);
            Game.Click(PROMOTE + "showVedio");
            Game.Native("RewardVideoSuccess", "Promote");
            Game.Frames(1.5f);
        }
        // Three successes leave just under twelve hours, and after that the button stays disabled.
        Assert.Equal("11:59:57", Game.Text(PROMOTE + "time"));
        Assert.False(Button(PROMOTE + "showVedio").interactable);
    }

    [Fact]
    public void PromotionEndsWhenWhatWasLeftRunsOutOrWasSpentAway()
    {
        Game.Start();
        // 5 s saved and 2 s away leave 3 s, so the promotion is still on at load and ends within 4
        // s of frames.
        ComeBackAfter(2, () => PlayerPrefsUtil.SetFloat("msg.game.promote.countdown", 5));
        Assert.True(PlayerPrefsUtil.GetBool("msg.game.promote.doubleincome.state"));
        Game.Frames(4);
        Assert.False(PlayerPrefsUtil.GetBool("msg.game.promote.doubleincome.state"));
        Assert.Equal(0, PlayerPrefsUtil.GetFloat("msg.game.promote.countdown"));

        // Away longer than the 100 s that were left, the promotion is off at load with nothing
        // remaining.
        ComeBackAfter(200, () => PlayerPrefsUtil.SetFloat("msg.game.promote.countdown", 100));
        Assert.False(PlayerPrefsUtil.GetBool("msg.game.promote.doubleincome.state"));
        Assert.Equal(0, CarViewModels.remainingTime);
    }

    [Fact]
    public void SettingsSwitchMusicAndSoundKeepThemAndOpenThePrivacyPage()
    {
        Game.Start();
        AudioSource bgm = GameObject.Find("BackgroundSoundController").GetComponent<AudioSource>();
        // Music starts off, so each button offers to switch it on and the forbid mark shows.
        Assert.False(bgm.isPlaying);
        Game.Click("TopTile/setting");
        Game.Frames(0.2f);
        Assert.Equal("开启", Game.Text(SETTING + "bgmBtn/Text"));
        Assert.Equal("开启", Game.Text(SETTING + "soundBtn/Text"));
        Assert.True(GameObject.Find(SETTING + "bgmForbid").activeSelf);

        Game.Click(SETTING + "bgmBtn");
        Game.Click(SETTING + "soundBtn");
        Assert.True(bgm.isPlaying);
        Assert.Equal("关闭", Game.Text(SETTING + "bgmBtn/Text"));
        Assert.Equal("关闭", Game.Text(SETTING + "soundBtn/Text"));
        Assert.False(GameObject.Find(SETTING + "bgmForbid").activeSelf);
        Assert.False(GameObject.Find(SETTING + "soundForbid").activeSelf);
        // The Java stub prints each call, so the privacy page's call is found in the captured
        // output.
        Assert.Contains("showWebViewByUrl(https://", Game.Printed(() => Game.Click(SETTING + "privacyBtn")));

        // Music and sound stay on after the restart, and one more click turns the music off.
        Game.Restart();
        bgm = GameObject.Find("BackgroundSoundController").GetComponent<AudioSource>();
        Assert.True(bgm.isPlaying);
        Game.Click("TopTile/setting");
        Game.Frames(0.2f);
        Assert.Equal("关闭", Game.Text(SETTING + "soundBtn/Text"));
        Game.Click(SETTING + "bgmBtn");
        Assert.False(bgm.isPlaying);
        Assert.Equal("开启", Game.Text(SETTING + "bgmBtn/Text"));
    }

    [Fact]
    public void MineOverviewListsEachFloorWithLevelYieldAndManagerAndTheTotal()
    {
        Game.Start();
        Game.Click(IDLE + "closeBtn");
        Game.Click("CorridorBottom/useCoinBtn");
        // Ten super cash from the native message pay for the second floor, after the starting
        // coins paid for the first.
        Game.Native("ChangeSuperCash", "10");
        Game.Click("CorridorBottom/useCashBtn");
        Game.Frames(0.2f);
        Game.Hire(FLOOR1 + "/mineManager(Clone)");
        Game.Click("StartBottomDialog/data");
        Game.Frames(0.2f);

        Transform dialog = GameObject.Find("UICanvas/MineOverviewDialog(Clone)").transform;
        List<Transform> rows = new List<Transform>();
        for (int i = 0; i < dialog.childCount; i++)
        {
            // Only children with the item row's name count as rows.
            if (dialog.GetChild(i).name == "MineOverviewDialogItem(Clone)") rows.Add(dialog.GetChild(i));
        }
        IReadOnlyList<CorridorData> floors = CorridorGameModel.Instance.Alldatas();
        Assert.Equal(2, rows.Count);
        // In each row, child 1 holds floor and level, child 2 the manager's name or the no-manager
        // text, and child 6 the yield per second.
        Assert.Equal("矿层 1  等级 1", RowText(rows[0], 1));
        Assert.Equal(MineManagerPool.getInstance().FindCurManager(1).name, RowText(rows[0], 2));
        Assert.Equal(floors[0].YieldSpeed + "/秒", RowText(rows[0], 6));
        Assert.Equal("矿层 2  等级 1", RowText(rows[1], 1));
        Assert.Equal("未指派主管", RowText(rows[1], 2));
        Assert.Equal(floors[1].YieldSpeed + "/秒", RowText(rows[1], 6));
        // The total is the sum of both floors' yields.
        Assert.Equal((floors[0].YieldSpeed + floors[1].YieldSpeed) + "/秒", Game.Text("UICanvas/MineOverviewDialog(Clone)/sumSpeed"));
    }

    [Fact]
    public void TopBarFollowsCoinsCashAndIdleIncome()
    {
        Game.Start();
        Game.Click(IDLE + "closeBtn");
        // A new game starts with 10 coins and no idle income.
        Assert.Equal("10", Game.Text("TopTile/coin"));
        Assert.Equal("0/秒", Game.Text("TopTile/idleCoins"));
        Game.Native("ChangeSuperCash", "25");
        Assert.Equal("25", Game.Text("TopTile/cash"));
        Game.Click("CorridorBottom/useCoinBtn");
        Game.Frames(0.2f);
        Assert.Equal("0", Game.Text("TopTile/coin"));
        Game.Hire(FLOOR1 + "/mineManager(Clone)");

        // Upgrades and a new floor count the elevator's and the car's yield only once they have managers.
        TopTitileGameModel.Instance.AddSumCoins(new BigDecimal(10000));
        Game.Click("Car/upgrade");
        Game.Click("Elevator/upgrade");
        Game.Click("CorridorBottom/useCoinBtn");
        Game.Frames(0.2f);
        Assert.Equal("0/秒", Game.Text("TopTile/idleCoins"));
        Game.Hire("ElevatorManager");
        Game.Hire("CarManager");
        // With all three managers hired, the bar shows the model's idle rate, which is now above
        // zero.
        Assert.Equal(TopTitileGameModel.Instance.getData().IdleCoins + "/秒", Game.Text("TopTile/idleCoins"));
        Assert.NotEqual("0/秒", Game.Text("TopTile/idleCoins"));
    }

    [Fact]
    public void QuitAndNewStartBringBackTheMine()
    {
        Game.StopSaveTimers();
        // A save folder with Game.AGREED and Game.NOVICE_DONE set, seeded with 5000 coins and 37
        // super cash.
        Game.NewSaveFolder(Game.AGREED, Game.NOVICE_DONE);
        XmlOperationUtil.GetInstance().SaveData(new TopTitleData { Coins = 5000, SuperCash = 37 }, typeof(TopTitleData));
        Game.Load();
        Game.Click(IDLE + "closeBtn");
        Game.Click("CorridorBottom/useCoinBtn");
        Game.Click("CorridorBottom/useCashBtn");
        Game.Frames(0.2f);
        Game.Click(FLOOR1 + "/corridorsContent(Clone)/mineUpgradeBtn");
        Game.Click("Elevator/upgrade");
        Game.Click("Elevator/upgrade");
        Game.Click("Car/upgrade");
        Game.Click(FLOOR1 + "/miner(Clone)");
        Game.Frames(8);
        Game.Click("Elevator/ElevatorButton");
        Game.Frames(15);
        Game.Hire("ElevatorManager");
        Game.Click("TopTile/setting");
        Game.Frames(0.2f);
        Game.Click(SETTING + "soundBtn");
        // Texts that must read the same after the restart.
        string[] paths = { "TopTile/coin", "TopTile/cash", "GroundWarehourse/text", "Elevator/grade", "Car/grade", "Elevator/needCoin" };
        List<string> before = new List<string>();
        foreach (string p in paths) before.Add(Game.Text(p));
        string manager = ElevatorManagerPool.getInstance().FindCurManager(GameModel.TYPE_ELEVATOR).name;

        Game.StopSaveTimers();
        Game.Restart();
        for (int i = 0; i < paths.Length; i++) Assert.Equal(before[i], Game.Text(paths[i]));
        // After a load the floors are found as corridor0 and corridor1; the first keeps level 2
        // from its upgrade, and the second shows floor 2.
        Assert.Equal("LV2", Game.Text("SceneView/sceneView/corridor0/corridorsContent(Clone)/grade"));
        Assert.Equal("2", Game.Text("SceneView/sceneView/corridor1/corridorsContent(Clone)/floor"));
        Assert.Equal(manager, ElevatorManagerPool.getInstance().FindCurManager(GameModel.TYPE_ELEVATOR).name);
        // The sound switch clicked before the restart is still on.
        Assert.True(SettingDialogModel.SoundStatus);
    }

    /// <summary>
    /// Text of the row's child at the given index.
    /// </summary>
    static string RowText(Transform row, int child)
    {
        return row.GetChild(child).GetComponent<TextMeshProUGUI>().text;
    }

    static UnityEngine.UI.Button Button(string path)
    {
        return GameObject.Find(path).GetComponent<UnityEngine.UI.Button>();
    }

    /// <summary>
    /// A new game whose floor 1, elevator and car have managers, so that it has an idle income.
    /// </summary>
    static BigDecimal StartWithAnIdleIncome()
    {
        Game.Start();
        Game.Click(IDLE + "closeBtn");
        HireAllThree();
        BigDecimal rate = TopTitileGameModel.Instance.getData().IdleCoins;
        // The idle tests compare amounts built from this rate, so it must be above zero.
        Assert.True(rate > 0);
        return rate;
    }

    /// <summary>
    /// Floor 1 for the starting coins, then its manager, the elevator's and the car's, each the
    /// first of its kind and free.
    /// </summary>
    static void HireAllThree()
    {
        // The starting coins buy floor 1, after which its manager can be hired.
        Game.Click("CorridorBottom/useCoinBtn");
        Game.Frames(0.2f);
        Game.Hire(FLOOR1 + "/mineManager(Clone)");
        Game.Hire("ElevatorManager");
        Game.Hire("CarManager");
    }

    /// <summary>
    /// The idle coins that the dialog shows must be the rate times the seconds away, give or take
    /// the second the start took.
    /// </summary>
    static BigDecimal PaidFor(BigDecimal rate, string shown)
    {
        // Seconds away are counted now, after the load, so the amount paid may be for one or two
        // seconds fewer.
        int away = (int)TimeUtils.SecondsSince(PlayerPrefsUtil.GetInt("msg.game.exit.time"));
        foreach (int seconds in new[] { away, away - 1, away - 2 })
        {
            if ((rate * seconds).ToString() == shown) return rate * seconds;
        }
        // No match means the dialog showed an amount other than the rate times the time away.
        throw new Xunit.Sdk.XunitException("idle coins " + shown + " are not " + rate + " x " + away + " s");
    }

    /// <summary>
    /// Quits, then starts again as if the player had left the given seconds ago.
    /// </summary>
    static void ComeBackAfter(int seconds, Action whileAway = null)
    {
        Game.StopSaveTimers();
        Application.Quit();
        // One frame lets the quit run, since Application.Quit ends the loop after the current
        // frame.
        Engine.RunFrame(0.1f);
        whileAway?.Invoke();
        // Written after the quit frame, so it replaces any exit time saved during the quit, and
        // set back by the given seconds.
        PlayerPrefsUtil.SetInt("msg.game.exit.time", (int)TimeUtils.ConvertDataTimeToLong(DateTime.Now) - seconds);
        Game.Load();
    }
}
