/*
 * Tests that replay the novice tutorial, the calls arriving from the phone's native side, and the
 * analytics and crash-reporting output, each from game start. They drive the scene through the
 * shared Game helper by clicking scene paths, hiring, and letting frames pass. Native calls are
 * checked from printed log text, and saved state is checked through PlayerPrefsUtil. The tutorial
 * tests share PlayTutorialToManagers, which leaves the guidance waiting at its manager step.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// J17 the novice guidance, J18 the calls from the phone's native side, J19 analytics and crash
/// reporting, each played from the game's start as the player starts it.
/// </summary>
public class TutorialNativeAnalyticsTests
{
    private const string GUIDE = "UICanvas/NoviceGuidance/";
    /// <summary>
    /// The guidance's click catcher: while it is active, each click on it moves the tutorial one
    /// dialog forward.
    /// </summary>
    private const string CLICK = GUIDE + "ClickBtn(Clone)";
    private const string FLOOR = "SceneView/sceneView/corridors(Clone)/";
    private const string UPGRADE = FLOOR + "corridorsContent(Clone)/mineUpgradeBtn";
    private const string DIALOG = "UICanvas/ManagerDialog(Clone)/";

    /// <summary>
    /// Scene buttons that stay inactive for the whole tutorial and turn active only once the final
    /// reward has been taken.
    /// </summary>
    private static readonly string[] HIDDEN =
    {
        "buttonSign", "buttonWheel", "buttonData", "buttonMap", "buttonAscension",
        "carUpGradeBtn", "elevatorUpGradeBtn", "miningSuperCoinsBtn", "elevatorSkill", "carSkill"
    };

    [Fact]
    public void NewGameTutorialRunsToTheEndGivesThousandCoinsAndNeverComesBack()
    {
        PlayTutorialToManagers();
        foreach (string path in new[] { FLOOR + "mineManager(Clone)", "ElevatorManager", "CarManager" })
        {
            Game.Hire(path);
        }
        Assert.Equal("在你忙碌的时间里，你的矿山也会持续产生收益，记得回来领取哦！", DialogText());

        Game.Click(CLICK);
        Game.Click(CLICK);
        Game.Click(CLICK);
        // Four upgrades of floor 1 while the hired managers earn the coins.
        Game.Frames(60);
        for (int i = 0; i < 4; i++)
        {
            Assert.False(GameObject.Find(CLICK).activeSelf);
            Game.Click(UPGRADE);
            Game.Frames(0.2f);
        }
        // Four upgrades from level 1 give LV5.
        Assert.Equal("LV5", Game.Text(FLOOR + "corridorsContent(Clone)/grade"));
        Assert.Equal("时刻关注你的资产增长，要留意生产和运输的速度匹配哦，这样才会事半功倍哟！", DialogText());

        Game.Click(CLICK);
        Game.Click(CLICK);
        Game.Frames(8);
        Assert.Equal("你的员工发现了了不得的东西呢，快打开来看看吧！", DialogText());
        // Game.Printed captures what the click logs, so the finish event is checked as it is sent.
        Assert.Contains("Umeng Event MainPage_GuideTask_Process {feature=finish}", Game.Printed(() => Game.Click(CLICK)));
        Assert.True(PlayerPrefsUtil.GetBool("msg.game.novice.complete"));
        foreach (string name in HIDDEN)
        {
            Assert.False(GameObject.Find("SceneView/" + name).activeSelf, name);
        }

        BigDecimal before = TopTitileGameModel.Instance.getData().Coins;
        Game.Click(CLICK);
        // The amounts are compared by RealValue rather than as BigDecimal objects.
        Assert.Equal((before + 1000).RealValue(), TopTitileGameModel.Instance.getData().Coins.RealValue());
        foreach (string name in HIDDEN)
        {
            Assert.True(GameObject.Find("SceneView/" + name).activeSelf, name);
        }
        Game.Frames(0.2f);
        // Game.Live gives null once the guidance root has been removed from the scene.
        Assert.Null(Game.Live("UICanvas/NoviceGuidance"));

        // The completion flag saved at the finish keeps a restarted game from adding the guidance
        // again.
        Game.Restart();
        Assert.Null(GameSceneController.Instance.GetComponent<NoviceGuidanceViewModel>());
    }

    [Fact]
    public void ManagerStepGoesOnOnlyWhenTheFloorElevatorAndCarManagersAreAllHired()
    {
        PlayTutorialToManagers();
        // Closing the floor's dialog without hiring; hiring the elevator's and the car's, then a
        // second car manager that the coins do not pay for.
        Game.Click(FLOOR + "mineManager(Clone)");
        Game.Frames(0.2f);
        Game.Click(DIALOG + "closeBtn");
        Game.Frames(0.2f);
        Game.Hire("ElevatorManager");
        Game.Hire("CarManager");
        // With too few coins, this hire shows a toast instead, and the step still waits because
        // the floor manager is missing.
        Game.Hire("CarManager");
        Assert.Equal("金币不足", Game.Text("UICanvas/Toast(Clone)/toastText"));
        Assert.False(GameObject.Find(CLICK).activeSelf);

        Game.Hire(FLOOR + "mineManager(Clone)");
        Assert.True(GameObject.Find(CLICK).activeSelf);
        Assert.Equal("在你忙碌的时间里，你的矿山也会持续产生收益，记得回来领取哦！", DialogText());
    }

    [Fact]
    public void NativeSideChangesCoinsAndCashReachesTheAdDialogsAndTheWheelGetsCashAndIdleIncome()
    {
        Game.Start();
        Game.Click("UICanvas/IdleIncomeDialog(Clone)/closeBtn");
        Game.Click("CorridorBottom/useCoinBtn");
        Game.Frames(0.2f);
        foreach (string path in new[] { FLOOR + "mineManager(Clone)", "ElevatorManager", "CarManager" })
        {
            Game.Hire(path);
        }
        TopTitleData data = TopTitileGameModel.Instance.getData();
        BigDecimal idle = data.IdleCoins;
        BigDecimal coins = data.Coins;
        Assert.True(idle > 0);
        // Native code reaches the game through SendMessage on this object, using a method name and
        // a string argument.
        GameObject native = GameObject.Find("NativeCallback");

        native.SendMessage("ChangeSuperCash", "20");
        // The text "twenty" and the empty string must change nothing, so cash stays 20 and coins
        // grow only by the valid "2".
        native.SendMessage("ChangeSuperCash", "twenty");
        native.SendMessage("AddSumCoinsByTime", "2");
        native.SendMessage("AddSumCoinsByTime", "");
        Assert.Equal("20", Game.Text("TopTile/cash"));
        // The test treats "2" as minutes of income at idle × 10 per second: with idle 3, that adds
        // 3 × 10 × 2 × 60 = 3600.
        Assert.Equal((coins + idle * 10 * 2 * 60).RealValue(), TopTitileGameModel.Instance.getData().Coins.RealValue());

        string wheel = Game.Printed(() => Game.Click("StartBottomDialog/wheel"));
        // The wheel is passed the current cash and the per-second income of idle × 10.
        Assert.Contains("WheelNativeAPI.openLotteryWheel(20, " + (idle * 10).RealValue() + ")", wheel);

        Game.Click("StartBottomDialog/ascension");
        Game.Frames(0.2f);
        const string VIDEO = "UICanvas/PromoteDialog(Clone)/showVedio";
        Assert.Contains("showRewardVideo(Promote)", Game.Printed(() => Game.Click(VIDEO)));
        // A failure report for this placement makes the game show a toast.
        native.SendMessage("RewardVideoFailure", "Promote");
        Game.Frames(0.5f);
        Assert.Equal("广告展示失败！", Game.Text("UICanvas/Toast(Clone)/toastText"));
        Game.Click(VIDEO);
        // Another placement's success leaves the double income alone; its own starts it.
        native.SendMessage("RewardVideoSuccess", "barrier");
        Assert.False(PlayerPrefsUtil.GetBool("msg.game.promote.doubleincome.state"));
        native.SendMessage("RewardVideoSuccess", "Promote");
        Game.Frames(1.5f);
        Assert.True(PlayerPrefsUtil.GetBool("msg.game.promote.doubleincome.state"));
        // Right after starting, the double-income countdown should read just under four hours.
        Assert.StartsWith("03:59:5", Game.Text("UICanvas/PromoteDialog(Clone)/time"));
    }

    [Fact]
    public void WebViewAndLoadingCallsReachTheNativeSide()
    {
        // Hiding the native loading screen is logged during start itself.
        string start = Game.Printed(() => Game.Start());
        Assert.Contains("NativeAPI.hideLoading()", start);
        Game.Click("TopTile/setting");
        Game.Frames(0.2f);
        string link = Game.Printed(() => Game.Click("UICanvas/SettingDialog(Clone)/privacyBtn"));
        Assert.Contains("NativeAPI.showWebViewByUrl(https://cdn.app.example/privacy/privacy.htm)", link);
    }

    [Fact]
    public void EventsReachAnalyticsAsSentAndBuglyStartsWithTheGame()
    {
        // All calls run inside one capture, so the order of the expected lines below is the order
        // in which they were sent.
        string printed = Game.Printed(() =>
        {
            Game.Start();
            Game.Click("CorridorBottom/useCoinBtn");
            Game.Frames(0.2f);
            Game.Hire(FLOOR + "mineManager(Clone)");
            Game.Hire("ElevatorManager");
            Game.Hire("CarManager");
            Game.Click("StartBottomDialog/data");
            // Pausing and resuming should produce onPause and onResume, and Application.Quit
            // should produce onKillProcess.
            Engine.Pause(true);
            Engine.Pause(false);
            Application.Quit();
            Game.Frames(0.1f);
        });
        string[] expected =
        {
            "BuglyAgent ConfigDebugMode False", "BuglyAgent InitWithAppId YOUR_BUGLY_APP_ID",
            "BuglyAgent EnableExceptionHandler",
            "Umeng Event unity_test_key unity_test_value",
            "Umeng Event MainPage_IdleAwardDialog_Viewed", "Umeng Event MainPage_Viewed",
            "Umeng Event MainPage_NewLevel_CoinClicked {numbers=1}",
            "Umeng Event MainPage_MinerSuperManager_Show",
            "Umeng Event MainPage_HireSuperManager_Clicked {feature=miner, number=1}",
            "Umeng Event MainPage_ElevatorSuperManager_Show",
            "Umeng Event MainPage_HireSuperManager_Clicked {feature=elevator}",
            "Umeng Event MainPage_StoreSuperManager_Show",
            "Umeng Event MainPage_HireSuperManager_Clicked {feature=store}",
            "Umeng Event MainPage_SpeedCompare_Viewed",
            "Umeng onPause", "Umeng onResume", "Umeng onKillProcess"
        };
        int at = 0;
        foreach (string line in expected)
        {
            // Adding the newline means the match must end where the line ends, so a shorter event
            // name cannot match as the start of a longer one.
            int found = printed.IndexOf(line + Environment.NewLine, at, StringComparison.Ordinal);
            Assert.True(found >= 0, "missing or out of order: " + line);
            // The next search begins after this match, so each expected line must come later than
            // the one before it.
            at = found + line.Length;
        }
    }

    /// <summary>
    /// A new game (privacy agreed) played through the tutorial up to hiring the managers.
    /// </summary>
    private static void PlayTutorialToManagers()
    {
        // Game.AGREED starts a new game with privacy accepted, so the guidance starts and sends
        // its start event.
        string start = Game.Printed(() => Game.Start(Game.AGREED));
        Assert.Contains("Umeng Event MainPage_GuideTask_Process {feature=start}", start);
        Assert.NotNull(GameSceneController.Instance.GetComponent<NoviceGuidanceViewModel>());
        Game.Click(CLICK);
        Game.Click(GUIDE + "StepTwo(Clone)");
        Game.Click(CLICK);
        Game.Click(CLICK);
        Game.Click("CorridorBottom/useCoinBtn");
        // The time passed lets the guidance reach the miner dialog checked below.
        Game.Frames(1.5f);
        Assert.Equal("点击矿工，赶紧挖出第一桶金吧！", DialogText());
        Game.Click(CLICK);
        Game.Click(FLOOR + "miner(Clone)");
        // These waits let the ore move from miner to elevator to car to the sale that pays the
        // first income.
        Game.Frames(6);
        Game.Click("Elevator/ElevatorButton");
        Game.Frames(10);
        Game.Click("Car/Car");
        Game.Frames(8);
        Assert.Equal("挖出金矿然后出售，第一笔收入已经到账了哟", DialogText());
        Game.Click(CLICK);
        Game.Click(CLICK);
        Game.Frames(0.2f);
        // Once the dialogs end, the guidance hides its click catcher until every manager has been
        // hired.
        Assert.False(GameObject.Find(CLICK).activeSelf);
    }

    private static string DialogText()
    {
        // The guidance's current dialog text is read from the first child of its dialog box.
        return Game.Text(GUIDE + "DialogBox(Clone)/Child0");
    }
}
