/*
 * Plays the start, the back key, adding floors, the tenth-floor barrier and the floor background
 * through the game as the player launches it. StartWith writes a save folder with consent and the
 * tutorial done, and a TopTitleData.xml with the given coins and cash. It then loads the game so
 * that each test begins from known money. Steps are taken through Game.Click and Game.Native.
 * Calls out to the phone are checked by capturing what the game prints with Game.Printed. Restart,
 * Game.Boot after Application.Quit, and a second Boot in the same folder show what the save keeps.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The start (privacy dialog, loading, game scene), the back key, adding floors, the barrier every
/// tenth floor and the floors' background, played through the game as the player starts it.
/// </summary>
public class StartAndFloorsTests
{
    const string PRIVACY = "LoadingCanvas/PrivacyDialog(Clone)";
    const string BOTTOM = "CorridorBottom/";

    [Fact]
    public void FirstRunAsksForConsentWhoseLinksOpenTheWebViewAndAgreeStartsTheGameOnce()
    {
        // An empty PlayerPrefs.txt means consent has not been given, so the privacy dialog
        // appears.
        Game.NewSaveFolder();
        GameSceneController before = GameSceneController.Instance;
        Game.Boot();
        Assert.NotNull(Game.Live(PRIVACY));

        // The link buttons print the native web-view calls rather than opening anything, so the
        // printed text is captured and checked.
        string printed = Game.Printed(() =>
        {
            Game.Click(PRIVACY + "/PrivacyPolicy");
            Game.Click(PRIVACY + "/ServiceAgreement");
        });
        Assert.Contains("showWebViewByUrl(" + PrivacyView.PRIVACY_URL + ")", printed);
        Assert.Contains("showWebViewByUrl(" + PrivacyView.SERVICE_URL + ")", printed);

        Game.Click(PRIVACY + "/agree");
        Assert.True(Engine.RunUntil(() => GameSceneController.Instance != before), "no game scene after agree");
        Game.Frames(0.2f);
        // A new game begins with 10 coins.
        Assert.Equal("10", Game.Text("TopTile/coin"));

        // A second run goes straight through the loading scene, with no dialog.
        Application.Quit();
        Engine.RunFrame(0.1f);
        before = GameSceneController.Instance;
        // The same save folder is reused and now holds the consent, so no dialog appears.
        Game.Boot();
        Assert.Null(Game.Live(PRIVACY));
        Assert.True(Engine.RunUntil(() => GameSceneController.Instance != before), "no game scene on the second run");
    }

    [Fact]
    public void RefusingConsentOrTheBackKeyInTheLoadingSceneQuitsAndTheDialogComesBack()
    {
        // No consent is saved here, so Boot brings the dialog back after the refusal.
        Game.NewSaveFolder();
        Game.Boot();
        Game.Click(PRIVACY + "/exit");
        Engine.RunFrame(0.1f);
        Assert.True(Engine.HasQuit);

        Game.Boot();
        Assert.NotNull(Game.Live(PRIVACY));
        Engine.PressBackKey();
        Engine.RunFrame(0.1f);
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void BackKeyInTheGameSceneQuitsAndSavesTheGame()
    {
        // After the first floor's 10 coins are paid, 1234567 becomes the 1234557 expected in the
        // saved file.
        StartWith(1234567, 0);
        Game.Click(BOTTOM + "useCoinBtn");
        Game.Frames(0.2f);

        Engine.PressBackKey();
        Engine.RunFrame(0.1f);

        Assert.True(Engine.HasQuit);
        // The back key in the game scene both quits and writes the top bar's coins to
        // TopTitleData.xml.
        Assert.Contains("<Coins>1234557</Coins>", File.ReadAllText(Path.Combine(Application.persistentDataPath, "TopTitleData.xml")));
    }

    [Fact]
    public void AddingFloorsPaysCoinsOrCashShowsTheNextPriceAndTooLittleChangesNothing()
    {
        // 10 coins pay exactly for the first floor, and the next floor's price is then shown as
        // 1K.
        StartWith(10, 0);
        Game.Click(BOTTOM + "useCoinBtn");
        Game.Frames(0.2f);
        Assert.Equal(1, Floors());
        Assert.Equal("0", Game.Text("TopTile/coin"));
        Assert.Equal("1K", Game.Text(BOTTOM + "costCoins"));

        Game.Click(BOTTOM + "useCoinBtn");
        Game.Frames(0.2f);
        Assert.Equal("金币不足", Game.Text("UICanvas/Toast(Clone)/toastText"));
        Assert.Equal(1, Floors());
        Assert.Equal("0", Game.Text("TopTile/coin"));
        Game.Frames(2.5f);

        // The native side sets cash to 15. The cash floor costs 10 and leaves 5, and the next
        // floor costs 10 cash or 30K coins.
        Game.Native("ChangeSuperCash", "15");
        Game.Click(BOTTOM + "useCashBtn");
        Game.Frames(0.2f);
        Assert.Equal(2, Floors());
        Assert.Equal("5", Game.Text("TopTile/cash"));
        Assert.Equal("30K", Game.Text(BOTTOM + "costCoins"));
        Assert.Equal("10", Game.Text(BOTTOM + "costCash"));

        // 5 cash is less than 10, so the toast appears and floors and cash stay as they were.
        Game.Click(BOTTOM + "useCashBtn");
        Game.Frames(0.2f);
        Assert.Equal("现金不足", Game.Text("UICanvas/Toast(Clone)/toastText"));
        Assert.Equal(2, Floors());
        Assert.Equal("5", Game.Text("TopTile/cash"));
    }

    [Fact]
    public void PlayerNamesTheSecondOfSameNamedFloorsSoItsMinerCanBeTapped()
    {
        const string FLOORS = "SceneView/sceneView/corridors(Clone)";
        // 1010 coins buy the first floor (10) and the second (1K).
        StartWith(1010, 0);
        Game.Click(BOTTOM + "useCoinBtn");
        Game.Click(BOTTOM + "useCoinBtn");
        Game.Frames(0.5f);
        // The show command prints an index [2] for the second of siblings sharing a name, and
        // click accepts that same path.
        Assert.Contains(FLOORS + "[2]/miner(Clone) [button]", Game.Printed(() => Program.Run("show")));

        Program.Run("click " + FLOORS + "[2]/miner(Clone)");
        Game.Frames(7);
        string shown = Game.Printed(() => Program.Run("show"));
        Assert.Contains(FLOORS + "[2]/corridorsContent(Clone)/mineCoin: 1.75K", shown);
        // The trailing newline makes the check match a value of exactly 0, so the untapped floor 1
        // holds nothing.
        Assert.Contains(FLOORS + "/corridorsContent(Clone)/mineCoin: 0" + System.Environment.NewLine, shown);
    }

    [Fact]
    public void TenthFloorBarrierWaitsForCoinsIsCutByAVideoEndedByCashThenRemoved()
    {
        // 200 cash pays 10 per floor for the nine floors below the barrier, which leaves 110.
        StartWith(100000000000000, 200);
        AddFloorsWithCash(9);
        Assert.True(Active(BOTTOM + "lockedBarrier"));
        Assert.False(Active(BOTTOM + "nomalAddMine"));
        Assert.Equal("解锁10层", Game.Text(BOTTOM + "unLockTitle"));
        Assert.Equal("02:30:00", Game.Text(BOTTOM + "unLockTime"));

        Game.Click(BOTTOM + "lockedBarrier");
        Game.Frames(1);
        Assert.True(Active(BOTTOM + "waitingBarrier"));
        // Tapping the locked barrier takes coins, from 100T down to 61.6T, and starts the 02:30:00
        // wait.
        Assert.Equal("61.6T", Game.Text("TopTile/coin"));
        Assert.StartsWith("02:29:5", Game.Text(BOTTOM + "remainingTime"));
        Assert.Equal("99", Game.Text(BOTTOM + "cashText"));

        Assert.Contains("showRewardVideo(barrier)", Game.Printed(() => Game.Click(BOTTOM + "Rewardbtn")));
        Game.Native("RewardVideoSuccess", "barrier");
        Game.Frames(0.2f);
        // One finished video cuts the wait by 30 minutes and the cash price from 99 to 79.
        Assert.StartsWith("01:59:5", Game.Text(BOTTOM + "remainingTime"));
        Assert.Equal("79", Game.Text(BOTTOM + "cashText"));
        Assert.True(Active(BOTTOM + "Rewardbtn") && GameObject.Find(BOTTOM + "Rewardbtn").GetComponent<UnityEngine.UI.Button>().interactable);

        Game.Click(BOTTOM + "cashBtn");
        Game.Frames(0.2f);
        // Paying the 79 cash from the 110 left leaves 31 and ends the wait.
        Assert.Equal("31", Game.Text("TopTile/cash"));
        Assert.True(Active(BOTTOM + "unLockedBarrier"));
        Assert.False(Active(BOTTOM + "waitingBarrier"));
        string left = Game.Text(BOTTOM + "remainingTime");
        Game.Frames(2);
        // The timer no longer counts down after a cash payment.
        Assert.Equal(left, Game.Text(BOTTOM + "remainingTime"));

        Game.Click(BOTTOM + "unLockedBarrier");
        Game.Frames(0.2f);
        Assert.True(Active(BOTTOM + "nomalAddMine"));
        Assert.False(Active(BOTTOM + "unLockedBarrier"));
        // Removing the barrier brings back the normal add-floor button and hides the background's
        // barrier10.
        Assert.False(Active("CorridorBackground/barrier10"));
    }

    [Fact]
    public void FiveVideosEndTheBarrierWaitAndItsTimer()
    {
        StartWith(100000000000000, 200);
        AddFloorsWithCash(9);
        Game.Click(BOTTOM + "lockedBarrier");
        string printed = Game.Printed(() =>
        {
            for (int i = 0; i < 5; i++)
            {
                // Five videos of 30 minutes each use up the full 02:30:00 wait.
                Game.Native("RewardVideoSuccess", "barrier");
                Game.Frames(0.2f);
            }
        });
        Assert.True(Active(BOTTOM + "unLockedBarrier"));
        // The event name is printed once, not once per video.
        Assert.Single(Regex.Matches(printed, "MainPage_BlockLevel_Clicked"));
        string left = Game.Text(BOTTOM + "remainingTime");
        Game.Frames(2);
        Assert.Equal(left, Game.Text(BOTTOM + "remainingTime"));
    }

    [Fact]
    public void BarrierPaymentsWithTooLittleChangeNothing()
    {
        // 100 cash pays the nine floors and leaves 10, but 1000 coins are below the barrier's
        // price, so the barrier stays locked.
        StartWith(1000, 100);
        AddFloorsWithCash(9);
        Game.Click(BOTTOM + "lockedBarrier");
        Game.Frames(0.2f);
        Assert.Equal("金币不足", Game.Text("UICanvas/Toast(Clone)/toastText"));
        Assert.True(Active(BOTTOM + "lockedBarrier"));
        Assert.Equal("1K", Game.Text("TopTile/coin"));
        Game.Frames(2.5f);

        // A new save folder replaces the first. 90 cash pays the nine floors and leaves 0, so the
        // 99 cash skip is refused while the coin wait goes on.
        StartWith(100000000000000, 90);
        AddFloorsWithCash(9);
        Game.Click(BOTTOM + "lockedBarrier");
        Game.Frames(0.2f);
        Game.Click(BOTTOM + "cashBtn");
        Game.Frames(0.2f);
        Assert.Equal("现金不足", Game.Text("UICanvas/Toast(Clone)/toastText"));
        Assert.True(Active(BOTTOM + "waitingBarrier"));
        Assert.Equal("0", Game.Text("TopTile/cash"));
    }

    [Fact]
    public void ARestartKeepsALockedBarrierLockedAndARemovedOneRemoved()
    {
        StartWith(100000000000000, 200);
        AddFloorsWithCash(9);
        // The restart reloads from the same save folder, so the barrier's state must come from the
        // save.
        Game.Restart();
        Assert.True(Active(BOTTOM + "lockedBarrier"));
        Assert.False(Active(BOTTOM + "unLockedBarrier"));

        Game.Click(BOTTOM + "lockedBarrier");
        // Clicks without frames in between: unlock with coins, pay in cash, then remove.
        Game.Click(BOTTOM + "cashBtn");
        Game.Click(BOTTOM + "unLockedBarrier");
        Game.Frames(0.2f);
        Game.Restart();
        Assert.True(Active(BOTTOM + "nomalAddMine"));
        Assert.False(Active(BOTTOM + "waitingBarrier"));
        Assert.False(Active(BOTTOM + "unLockedBarrier"));
        Assert.False(Active("CorridorBackground/barrier10"));
    }

    [Fact]
    public void BackgroundHoldsGoldAndABarrierEachTenthFloorAndFollowsTheFloorCount()
    {
        StartWith(100000000000000, 200);
        Transform background = GameObject.Find("CorridorBackground").transform;
        string[] names = Enumerable.Range(0, background.childCount).Select(i => background.GetChild(i).gameObject)
            .Where(tile => tile.activeSelf).Select(tile => tile.name).ToArray();
        // The background holds 30 active gold tiles and one barrier for each tenth floor up to 50.
        Assert.Equal(30, names.Count(n => Regex.IsMatch(n, "^gold[0-9]+$")));
        Assert.Equal(new[] { "barrier10", "barrier20", "barrier30", "barrier40", "barrier50" }, names.Where(n => Regex.IsMatch(n, "^barrier[0-9]+$")));
        float top = background.localPosition.y;
        float bottomTop = GameObject.Find("CorridorBottom").transform.localPosition.y;

        AddFloorsWithCash(3);
        // Three floors lower the background by 3 × 2.68.
        Assert.Equal(top - 3 * 2.68f, background.localPosition.y, 3);
        AddFloorsWithCash(6);
        // After nine floors in all, the asserted drop is 5 × 2.68, not 9 × 2.68.
        Assert.Equal(top - 5 * 2.68f, background.localPosition.y, 3);
        // The barrier tile lies where the next floor, the tenth, would be.
        Assert.Equal(GameObject.Find("CorridorBottom").transform.localPosition.y - bottomTop,
            background.localPosition.y + background.Find("barrier10").localPosition.y - top, 3);

        Game.Click(BOTTOM + "lockedBarrier");
        Game.Click(BOTTOM + "cashBtn");
        Game.Click(BOTTOM + "unLockedBarrier");
        // Removing the tenth-floor barrier hides only barrier10, and barrier20 stays.
        Assert.False(Active("CorridorBackground/barrier10"));
        Assert.True(Active("CorridorBackground/barrier20"));
    }

    static void StartWith(long coins, long cash)
    {
        string dir = Game.NewSaveFolder(Game.AGREED, Game.NOVICE_DONE);
        // Written before Load, so the game starts with these coins and cash and no idle coins.
        File.WriteAllText(Path.Combine(dir, "TopTitleData.xml"),
            "<TopTitleData><IdleCoins>0</IdleCoins><Coins>" + coins + "</Coins><SuperCash>" + cash + "</SuperCash></TopTitleData>");
        Game.Load();
    }

    static void AddFloorsWithCash(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Game.Click(BOTTOM + "useCashBtn");
        }
        // The presses run without frames in between, and the frames run once after all of them.
        Game.Frames(0.2f);
    }

    /// <summary>
    /// The floors shown, each with its miner.
    /// </summary>
    static int Floors()
    {
        GameObject scene = GameObject.Find("SceneView/sceneView");
        // Each floor counts only if it also has a miner, which the assert below checks.
        int floors = scene.GetComponentsInChildren<CorridorsController>().Length;
        Assert.Equal(floors, scene.GetComponentsInChildren<MinerViewModel>().Length);
        return floors;
    }

    static bool Active(string path)
    {
        // activeInHierarchy, so a shown child under a hidden parent counts as hidden.
        return GameObject.Find(path).activeInHierarchy;
    }
}
