/*
 * Plays digging, hauling, selling, upgrades and managers through the game's own buttons. Each test
 * starts a new game in its own save folder, taps with Game.Click or Game.Press, and moves time
 * forward with Game.Frames in steps of 0.1 s. It then reads the labels the player sees. Floor and
 * FloorText find a floor and its labels by position among same-named children, and Rows reads the
 * manager dialog's list. AddCoins and HireDiscountManagerForFloorOne reach into the models
 * directly. They set coins and manager skills that buttons alone cannot fix in advance.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Digging, the elevator, the car, upgrades, managers and their skills, played through the game's
/// buttons.
/// </summary>
public class ProductionAndManagersTests
{
    /// <summary>
    /// Path of the manager dialog clone, which every manager test shares.
    /// </summary>
    private const string DIALOG = "UICanvas/ManagerDialog(Clone)";

    [Fact]
    public void TappedMinerMakesOneTripThatAddsItsFloorsCoins()
    {
        Game.Start();
        Game.Click("CorridorBottom/useCoinBtn");
        Game.Frames(0.5f);

        // Game.Press asserts the button is active, enabled and interactable, so the second tap
        // below reaches the miner and must be ignored by the game itself.
        Game.Press(Floor(1).Find("miner(Clone)"));
        // A tap while the miner is on its way starts no second trip.
        Game.Press(Floor(1).Find("miner(Clone)"));
        // Frames(3) is 30 frames of 0.1 s, which is not long enough for a trip to end; the 30 more
        // frames below let it end.
        Game.Frames(3);
        Assert.Equal("0", FloorText(1, "mineCoin"));
        Game.Frames(3);
        Assert.Equal("35.01", FloorText(1, "mineCoin"));

        // A new tap once the trip is over adds another 35.01, so the total is 35.01 + 35.01 =
        // 70.02.
        Game.Press(Floor(1).Find("miner(Clone)"));
        Game.Frames(6);
        Assert.Equal("70.02", FloorText(1, "mineCoin"));
    }

    [Fact]
    public void TappedElevatorGoesDownFloorByFloorToItsCapacityAndUnloadsOnTheGround()
    {
        Game.Start();
        // The ground warehouse starts with red showing and green hidden; the unload at the end of
        // the test flips both.
        Assert.True(GameObject.Find("GroundWarehourse/red").activeSelf);
        Assert.False(GameObject.Find("GroundWarehourse/green").activeSelf);
        // The 10 starting coins plus these 1000 pay exactly for floor 1 (10) and floor 2 (1K).
        AddCoins(1000);
        Game.Click("CorridorBottom/useCoinBtn");
        Game.Click("CorridorBottom/useCoinBtn");
        Game.Frames(0.5f);
        Game.Press(Floor(1).Find("miner(Clone)"));
        Game.Press(Floor(2).Find("miner(Clone)"));
        Game.Frames(6);
        Assert.Equal("1.75K", FloorText(2, "mineCoin"));

        Game.Click("Elevator/ElevatorButton");
        // After 35 frames the elevator has emptied floor 1 but has not yet taken from floor 2.
        Game.Frames(3.5f);
        Assert.Equal("0", FloorText(1, "mineCoin"));
        Assert.Equal("1.75K", FloorText(2, "mineCoin"));
        // A tap while the elevator is away starts nothing.
        Game.Click("Elevator/ElevatorButton");
        Game.Frames(6);
        // Floor 2 drops from about 1.75K to 1.19K. That is the part the elevator could still carry
        // after floor 1's 35.01, and the rest stays on the floor.
        Assert.Equal("1.19K", FloorText(2, "mineCoin"));
        Assert.Equal("0", Game.Text("GroundWarehourse/text"));

        Game.Frames(10);
        // The 595.4 unloaded is floor 1's 35.01 plus about 560 from floor 2.
        Assert.Equal("595.4", Game.Text("GroundWarehourse/text"));
        Assert.True(GameObject.Find("GroundWarehourse/green").activeSelf);
        Assert.False(GameObject.Find("GroundWarehourse/red").activeSelf);
    }

    [Fact]
    public void TappedCarSellsTheGroundsCoinsOntoTheTopBar()
    {
        Game.Start();
        // Puts exactly 35.01 on the ground, so the sale below has a known amount.
        FillGroundFromFloorOne();
        Assert.Equal("35.01", Game.Text("GroundWarehourse/text"));
        Assert.Equal("0", Game.Text("TopTile/coin"));

        Game.Click("Car/Car");
        Game.Frames(6);

        Assert.Equal("35.01", Game.Text("TopTile/coin"));
        Assert.Equal("0", Game.Text("GroundWarehourse/text"));
        Assert.True(GameObject.Find("GroundWarehourse/red").activeSelf);
        Assert.False(GameObject.Find("GroundWarehourse/green").activeSelf);
    }

    [Fact]
    public void CarTappedAtAnEmptyGroundSellsTheNextUnloadWithoutAnotherTap()
    {
        Game.Start();
        // The car is tapped while the ground is still empty, and the ground only fills afterwards.
        Game.Frames(1.5f);
        Game.Click("Car/Car");
        FillGroundFromFloorOne();
        Game.Frames(6);

        // The car sold the load that arrived after the tap, with no second tap.
        Assert.Equal("35.01", Game.Text("TopTile/coin"));
        Assert.Equal("0", Game.Text("GroundWarehourse/text"));
    }

    [Fact]
    public void UpgradesSpendCoinsRaiseLevelCostAndSpeedAndPayCashAtTheBandEnd()
    {
        Game.Start();
        AddCoins(100000);
        Game.Click("CorridorBottom/useCoinBtn");
        Game.Frames(0.5f);
        // Captured before the press, so that the drop in coins can be checked against the model's
        // own price for floor 1.
        BigDecimal before = Game.Coins();
        BigDecimal cost = CorridorGameModel.Instance.UpgradeNeedCoins(1);

        Game.Press(Floor(1).Find("corridorsContent(Clone)/mineUpgradeBtn"));
        Assert.Equal(before - cost, Game.Coins());
        Assert.Equal("LV2", FloorText(1, "grade"));
        Assert.Equal("13.49", FloorText(1, "needCoin"));
        Assert.Equal("3.83/秒", FloorText(1, "mineSpeed"));

        before = Game.Coins();
        Game.Click("Elevator/upgrade");
        Game.Click("Car/upgrade");
        // Elevator and car at LV1 cost the same, UpgradeLift(2) each, hence twice that amount in
        // total.
        Assert.Equal(before - 2 * ElevatorModel.UpgradeLift(2), Game.Coins());
        Assert.Equal("LV2", Game.Text("Elevator/grade"));
        Assert.Equal("686.4", Game.Text("Elevator/needCoin"));
        Assert.Equal("78.78/秒", Game.Text("Elevator/elevatorSpeed"));
        Assert.Equal("LV2", Game.Text("Car/grade"));
        Assert.Equal("686.4", Game.Text("Car/needCoin"));
        Assert.Equal("133.52/秒", Game.Text("Car/carSpeed"));

        // Eight presses take floor 1 from LV2 to LV10, and cash stays 0 before each of them.
        for (int grade = 3; grade <= 10; grade++)
        {
            Assert.Equal("0", Game.Text("TopTile/cash"));
            Game.Press(Floor(1).Find("corridorsContent(Clone)/mineUpgradeBtn"));
        }
        Assert.Equal("LV10", FloorText(1, "grade"));
        // Reaching LV10 pays 2 cash.
        Assert.Equal("2", Game.Text("TopTile/cash"));

        // The elevator's and the car's labels show the next band's cash as soon as LV10 is reached.
        for (int grade = 3; grade <= 10; grade++)
        {
            Game.Click("Elevator/upgrade");
            Game.Click("Car/upgrade");
        }
        // Cash rises from 2 to 6, so the elevator and the car each pay 2 at LV10.
        Assert.Equal("6", Game.Text("TopTile/cash"));
        Assert.Equal("+4", Game.Text("Elevator/cashProgressBar/CashText/Cash"));
        Assert.Equal("+4", Game.Text("Car/cashProgressBar/CashText/Cash"));
    }

    [Fact]
    public void UpgradesWithTooFewCoinsShowTheToastAndChangeNothing()
    {
        Game.Start();
        Game.Click("CorridorBottom/useCoinBtn");
        Game.Frames(0.5f);

        // With 0 coins left after the first floor, every upgrade below fails.
        Game.Press(Floor(1).Find("corridorsContent(Clone)/mineUpgradeBtn"));
        Assert.Equal("金币不足", Game.Text("UICanvas/Toast(Clone)/toastText"));
        Game.Click("Elevator/upgrade");
        Game.Click("Car/upgrade");
        Game.Frames(0.5f);

        Assert.Equal("0", Game.Text("TopTile/coin"));
        Assert.Equal("LV1", FloorText(1, "grade"));
        Assert.Equal("LV1", Game.Text("Elevator/grade"));
        // The elevator's LV1 price stays on its label after the refused press.
        Assert.Equal("573.33", Game.Text("Elevator/needCoin"));
        Assert.Equal("LV1", Game.Text("Car/grade"));
    }

    [Fact]
    public void ManagerDialogHiresFirstFreeThenAtRisingCostEmploysFromTheIdleListAndFires()
    {
        Game.Start();
        Game.Click("CorridorBottom/useCoinBtn");
        Game.Frames(0.5f);
        Game.Press(Floor(1).Find("mineManager(Clone)"));
        Game.Frames(0.2f);
        Assert.Equal("矿层1主管", Game.Text(DIALOG + "/title"));
        // The first hire is free, and no manager is shown as current yet.
        Assert.Equal("0", Game.Text(DIALOG + "/assignCost"));
        Assert.False(GameObject.Find(DIALOG + "/curManagerContent").activeSelf);

        Game.Click(DIALOG + "/assignBtn");
        Assert.True(GameObject.Find(DIALOG + "/curManagerContent").activeSelf);
        Assert.True(Floor(1).Find("mineManager(Clone)/skillBtn").gameObject.activeSelf);
        Assert.Equal("100", Game.Text(DIALOG + "/assignCost"));

        // The second hire costs 100 with 0 coins, so it is refused and no idle manager appears.
        Game.Click(DIALOG + "/assignBtn");
        Assert.Equal("金币不足", Game.Text("UICanvas/Toast(Clone)/toastText"));
        Assert.Empty(Rows());

        // 150 coins pay the 100 hire and leave 50, and the next price rises to 400.
        AddCoins(150);
        Game.Click(DIALOG + "/assignBtn");
        Assert.Equal("50", Game.Text("TopTile/coin"));
        Assert.Equal("400", Game.Text(DIALOG + "/assignCost"));
        // The manager hired first now waits in the idle list as its single row.
        Assert.Single(Rows());

        string idle = Rows()[0].Find("ManagerName").GetComponent<TextMeshProUGUI>().text;
        // Employing swaps managers: the idle one becomes current and the former current one takes
        // its row, so there is still one row.
        Game.Press(Rows()[0].Find("EmployBtn"));
        Game.Frames(0.1f);
        Assert.Equal(idle, Game.Text(DIALOG + "/curName"));
        Assert.Single(Rows());

        // Firing removes the current manager and hides the floor's skill button, and the list then
        // holds both managers.
        Game.Click(DIALOG + "/cancelBtn");
        Game.Frames(0.1f);
        Assert.False(GameObject.Find(DIALOG + "/curManagerContent").activeSelf);
        Assert.False(Floor(1).Find("mineManager(Clone)/skillBtn").gameObject.activeSelf);
        Assert.Equal(2, Rows().Count);
    }

    [Fact]
    public void ManagedFloorElevatorAndCarRunWithoutTaps()
    {
        Game.Start();
        Game.Click("CorridorBottom/useCoinBtn");
        Game.Frames(0.5f);
        // Each hire taps the manager, assigns it in the dialog and closes the dialog; the first
        // hire of each is free.
        Game.Hire("SceneView/sceneView/corridors(Clone)/mineManager(Clone)");
        Game.Hire("ElevatorManager");
        Game.Hire("CarManager");

        Game.Frames(6);
        Assert.Equal("35.01", FloorText(1, "mineCoin"));
        Game.Frames(25);
        // The car manager has sold at least the floor's 35.01 within 310 frames.
        Assert.True(Game.Coins() >= (BigDecimal)35, "coins " + Game.Coins());
    }

    [Fact]
    public void ATapDuringTheManagersStaggeredStartStillStartsTheFloorsOtherMiners()
    {
        Game.Start();
        AddCoins(100000);
        Game.Click("CorridorBottom/useCoinBtn");
        Game.Frames(0.5f);
        // Four presses take floor 1 from LV1 to LV5; according to the comment below, the floor now
        // has two miners.
        for (int grade = 2; grade <= 5; grade++)
        {
            Game.Press(Floor(1).Find("corridorsContent(Clone)/mineUpgradeBtn"));
        }
        Game.Frames(0.5f);
        Game.Hire("SceneView/sceneView/corridors(Clone)/mineManager(Clone)");
        // Tapped at once, while the manager starts the floor's two miners one second apart.
        Game.Press(Floor(1).Find("miner(Clone)"));
        // Miner 2 starts a second after miner 1 and ends its trip first.
        Game.Frames(7.5f);
        // Both miners finished their trips within 75 frames despite the tap, giving 100.37.
        Assert.Equal("100.37", FloorText(1, "mineCoin"));
    }

    [Fact]
    public void DiscountSkillIsActiveThenCoolingThenReadyAndLowersTheUpgradeCostWhileActive()
    {
        Game.Start();
        Game.Click("CorridorBottom/useCoinBtn");
        Game.Frames(0.5f);
        // With skill and cooling of 1 s each, both phases can be waited out with Engine.RunUntil.
        ManagerData manager = HireDiscountManagerForFloorOne(1);
        Transform ui = Floor(1).Find("mineManager(Clone)");
        BigDecimal cost = CorridorGameModel.Instance.UpgradeNeedCoins(1);

        Game.Press(ui.Find("skillBtn"));
        Assert.False(ui.Find("skillBtn").gameObject.activeSelf);
        Assert.True(ui.Find("countDownContent").gameObject.activeSelf);
        Assert.Equal("00:00:01", ui.Find("countDownText").GetComponent<TextMeshProUGUI>().text);
        // While the skill is active, the upgrade label shows the model's cost halved, matching
        // REDUCE_COST_50.
        Assert.Equal((cost * 0.5f).ToString(), FloorText(1, "needCoin"));

        // After the skill ends, the label returns to the full cost, but the countdown stays on
        // while cooling.
        Assert.True(Engine.RunUntil(() => DateTime.Now > manager.accelerateEndTime && FloorText(1, "needCoin") == cost.ToString()));
        Assert.True(ui.Find("countDownContent").gameObject.activeSelf);
        Assert.False(ui.Find("skillBtn").gameObject.activeSelf);

        // The skill button comes back only after coolingEndTime has passed.
        Assert.True(Engine.RunUntil(() => ui.Find("skillBtn").gameObject.activeSelf));
        Assert.True(DateTime.Now > manager.coolingEndTime);
        Assert.False(ui.Find("countDownContent").gameObject.activeSelf);
    }

    [Fact]
    public void ResumingTheAppRecomputesTheFloorManagersSkillStateFromTheClock()
    {
        Game.Start();
        Game.Click("CorridorBottom/useCoinBtn");
        Game.Frames(0.5f);
        // 600 s each, so that without the pause below the skill would still be active.
        ManagerData manager = HireDiscountManagerForFloorOne(600);
        Transform ui = Floor(1).Find("mineManager(Clone)");
        BigDecimal cost = CorridorGameModel.Instance.UpgradeNeedCoins(1);
        Game.Press(ui.Find("skillBtn"));
        Game.Frames(1);

        // Away from the app for longer than the skill and its cooling.
        Engine.Pause(true);
        manager.accelerateEndTime = DateTime.Now.AddSeconds(-2);
        manager.coolingEndTime = DateTime.Now.AddSeconds(-1);
        // No frame runs between the resume and the asserts, so the resume itself must recompute
        // the skill state from the changed end times.
        Engine.Pause(false);

        Assert.True(ui.Find("skillBtn").gameObject.activeSelf);
        Assert.False(ui.Find("countDownContent").gameObject.activeSelf);
        Assert.Equal(cost.ToString(), FloorText(1, "needCoin"));
    }

    /// <summary>
    /// Hires floor 1's manager through its dialog and makes it a half-price manager whose skill and
    /// cooling last the given seconds.
    /// </summary>
    private static ManagerData HireDiscountManagerForFloorOne(int seconds)
    {
        Game.Hire("SceneView/sceneView/corridors(Clone)/mineManager(Clone)");
        // Fetches the model of the manager just hired, then overwrites its skill fields so that
        // type, discount and durations do not depend on which manager the game drew.
        ManagerData manager = MineManagerPool.getInstance().FindCurManager(1);
        manager.skillType = ManagerData.SKILL_DISCOUNT;
        manager.reduceCostPercent = ManagerData.REDUCE_COST_50;
        manager.skillDurtion = seconds;
        manager.coolDurtion = seconds;
        return manager;
    }

    /// <summary>
    /// Floor 1 digs one trip and the elevator carries it to the ground: 35.01 coins.
    /// </summary>
    private static void FillGroundFromFloorOne()
    {
        // The first floor costs the 10 starting coins.
        Game.Click("CorridorBottom/useCoinBtn");
        Game.Frames(0.5f);
        Game.Press(Floor(1).Find("miner(Clone)"));
        // 60 frames cover one miner trip and 100 frames the elevator's round trip.
        Game.Frames(6);
        Game.Click("Elevator/ElevatorButton");
        Game.Frames(10);
    }

    private static void AddCoins(long coins)
    {
        // Credits the top bar model directly, skipping any play needed to earn the coins.
        TopTitileGameModel.Instance.AddSumCoins(new BigDecimal(coins));
    }

    /// <summary>
    /// The n-th floor made in this game (floors added later all bear the same name).
    /// </summary>
    private static Transform Floor(int n)
    {
        // New floors are all named corridors(Clone), so a path cannot pick one. The n-th match in
        // child order is taken instead, and the method throws when there are fewer than n.
        Transform scene = GameObject.Find("SceneView/sceneView").transform;
        int seen = 0;
        for (int i = 0; i < scene.childCount; i++)
        {
            Transform child = scene.GetChild(i);
            if (child.name == "corridors(Clone)" && ++seen == n)
            {
                return child;
            }
        }
        throw new InvalidOperationException("no floor " + n);
    }

    private static string FloorText(int n, string name)
    {
        return Floor(n).Find("corridorsContent(Clone)/" + name).GetComponent<TextMeshProUGUI>().text;
    }

    private static List<Transform> Rows()
    {
        Transform list = GameObject.Find(DIALOG + "/ListView").transform;
        List<Transform> rows = new List<Transform>();
        for (int i = 0; i < list.childCount; i++)
        {
            // Only children named ManagerDialogItem(Clone) count as rows.
            if (list.GetChild(i).name == "ManagerDialogItem(Clone)")
            {
                rows.Add(list.GetChild(i));
            }
        }
        return rows;
    }
}
