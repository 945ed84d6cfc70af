/*
 * Runs a one-time tutorial over the mine scene. It hides most of the scene's controls at startup,
 * then shows a series of prompt prefabs, a helper character and a dialog box, turning controls
 * back on as each one is introduced. Progress is held in the integer key, which Achieve reads on
 * every ClickBtn click to choose the next step. Some steps instead hide the button and wait for a
 * Messenger message from gameplay, whose handler raises key and shows the button again. Guide
 * arrows bounce through chained DOTween tweens that share one set of position fields. The final
 * click grants coins, saves a completion flag, re-enables the remaining controls and removes the
 * overlay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BFF;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 新手引导逻辑脚本
/// </summary>
public class NoviceGuidanceViewModel : MonoBehaviour
{
    /// <summary>
    /// Scene view holding every control the tutorial hides and reveals; found on the SceneView
    /// object in Init.
    /// </summary>
    private NoviceGuidanceView noviceGuidanceView;

    /// <summary>
    /// Selects the step Achieve runs next. It starts at 1 and Step1 raises it to 2 before the first
    /// click; only step methods ending in key++ move it forward.
    /// </summary>
    private int key = 1;//指定步骤
    /// <summary>
    /// This flag and the ones below each let a message handler run its body only for the first
    /// message; after that the same message does nothing.
    /// </summary>
    private bool firstStep5Result = true;
    private bool Fisrtstep8Result = true;
    private bool firstAddCoins = true;
    private bool firstNineResult = true;
    private bool firstSendCar = true;
    private bool firstShowStepTen = true;
    private bool firstTenResult = true;
    private bool firstShowStepEleven = true;

    /// <summary>
    /// Allow each manager's GuideTo arrow to be created only once; after CancelGuideTo destroys an
    /// arrow it is never rebuilt, because its flag stays false.
    /// </summary>
    private bool FirstAddCarManager = true;//首次添加管理员
    private bool FirstAddElevatorManager = true;
    private bool FirstAddCorridorManager = true;

    /// <summary>
    /// Manager types already cancelled, so a repeated cancel message for the same type cannot raise
    /// passCount a second time.
    /// </summary>
    private ArrayList cancelledManagerTypes = new ArrayList();//判定管理员重复添加出现错乱bug

    /// <summary>
    /// Cleared once all three manager guides are passed, so later hide messages are ignored.
    /// </summary>
    private bool FirstHideGuideTo = true;

    /// <summary>
    /// Corridor level as counted by step19Result; it starts at 1 and each corridor result message
    /// adds one.
    /// </summary>
    private int corridorGrade = 1;
    /// <summary>
    /// Number of distinct manager types whose guide arrow has been cancelled; at 3, the next hide
    /// message ends step 13.
    /// </summary>
    private int passCount;//指引的个数

    private bool firstStepTwentyThree = true;

    /// <summary>
    /// Payload values of the manager messages, matched in AddManager, CancelGuideTo and
    /// HideGuideTo; any other value is ignored.
    /// </summary>
    public const int ADD_CAR_MANAGER = -2;
    public const int ADD_ELEVATOR_MANAGER = -1;
    public const int ADD_CORRIDORS_MANAGER = 1;

    /// <summary>
    /// Offsets below an arrow's starting local y for the up-bounce loop: the arrow dips by 0.25 and
    /// 0.8 in turn and returns to its start.
    /// </summary>
    public const float UP_ONE_DISTANCE = 0.8f;
    public const float UP_TWO_DISTANCE = 0.25f;

    /// <summary>
    /// Offsets for the down-bounce loop used by the manager arrows; StartDownAnimator shows the
    /// order of the legs.
    /// </summary>
    public const float DOWN_ONE_DISTANCE = 0.8f;
    public const float DOWN_TWO_DISTANCE = 0.55f;

    /// <summary>
    /// Analytics key and values sent with the guide-task event when the tutorial starts (Start) and
    /// finishes (step24).
    /// </summary>
    public const string SNED_KEY = "feature";
    public const string SNED_START_VALUE = "start";
    public const string SNED_END_VALUE = "finish";

    #region 新手引导构建

    /// <summary>
    /// Overlay parent found in Awake. Most tutorial prefabs are parented here, while some step
    /// prompts are parented under Canvas instead.
    /// </summary>
    private GameObject NoviceGuidance; //新手引导层
    private GameObject Canvas;
    private Messenger messenger;
    private GameObject mask;

    private GameObject GuidePeople;

    private GameObject DialogBox;

    /// <summary>
    /// Shared continue button whose click runs Achieve; steps hide it while they wait for gameplay
    /// messages.
    /// </summary>
    private Button ClickBtn;

    /// <summary>
    /// Current step prefab; End destroys whatever it holds, which is how each step's prompt is
    /// removed.
    /// </summary>
    private GameObject guideContent;

    /// <summary>
    /// Set when step5Result runs; from then on every mine message also calls DestroyStepTwentyTwo.
    /// </summary>
    private bool destroyStepTwentyTwo;

    /// <summary>
    /// Manager(Clone) scene object, hidden in step5Result and shown again in step13.
    /// </summary>
    private GameObject manager;//用于控制显示和隐藏
    private GameObject coins;

    /// <summary>
    /// Kept apart from guideContent so End does not remove it. HideGuideTo hides its children 0, 1
    /// and 2 for the corridor, elevator and car types.
    /// </summary>
    private GameObject StepThirteen;


    private GameObject CarManagerGuideTo;
    /// <summary>
    /// Each arrow's local position at creation. HideGuideTo puts the arrow back here so a restarted
    /// bounce measures its offsets from the original spot.
    /// </summary>
    private Vector3 carVector3;

    private GameObject ElevatorManagerGuideTo;
    private Vector3 elevatorVector3;

    private GameObject CorridorManagerGuideTo;
    private Vector3 corridorVector3;

    /// <summary>
    /// Copies of scene elements laid over the mask in step15 and step20; step16 and step21 destroy
    /// them.
    /// </summary>
    private GameObject idleIncome;
    private GameObject elevatorProgress;
    private GameObject elevatorSpeed;

    private GameObject carProgress;
    private GameObject carSpeed;
    private GameObject corridorsProgress;
    private GameObject corridorsSpeed;

    /// <summary>
    /// Set by step22; step23 acts only once this is true.
    /// </summary>
    private bool stepState;//步骤完整状态验证
    private GameObject StepTwentyTwo;

    /// <summary>
    /// Targets of the current arrow loop. SetEndPosition writes them and each tween leg reads them
    /// when it starts.
    /// </summary>
    private float lowPosition = 0;
    private float secondPosition = 0;
    private float hightPositipon = 0;


    /// <summary>
    /// Arrow moved by both bounce loops. Because it is shared, the latest SetEndPosition call
    /// redirects the next leg of any loop still running.
    /// </summary>
    private GameObject arrow;

    /// <summary>
    /// Latest tweens of the down loop, kept so CancelAnimator can stop it.
    /// </summary>
    private Tweener bounceTween;
    private Tweener returnTween;

    /// <summary>
    /// Toggles that pick the short or the long leg on each pass of the up and down loops.
    /// </summary>
    private bool upLable = true;
    private bool downLable = true;

    /// <summary>
    /// Resolves the overlay parent, the Canvas and the Messenger, then hides the scene controls
    /// before Start runs the first step.
    /// </summary>
    private void Awake()
    {
        NoviceGuidance = GameObject.Find("UICanvas/NoviceGuidance");
        Canvas = GameObject.Find("Canvas");
        Context context = gameObject.GetContext();
        messenger = context.Get<Messenger>();
        Init();
    }

    /// <summary>
    /// Hides every control the tutorial introduces later. Each object switched off here is switched
    /// back on either by a later step or by Destroy().
    /// </summary>
    private void Init()
    {
        noviceGuidanceView = GameObject.Find("SceneView").GetComponent<NoviceGuidanceView>();
        noviceGuidanceView.idleIncome.SetActive(false);
        noviceGuidanceView.superCoins.SetActive(false);

        noviceGuidanceView.buttonSign.SetActive(false);
        noviceGuidanceView.buttonWheel.SetActive(false);
        noviceGuidanceView.buttonData.SetActive(false);
        noviceGuidanceView.buttonMap.SetActive(false);
        noviceGuidanceView.buttonAscension.SetActive(false);

        noviceGuidanceView.elevatorUpGradeBtn.SetActive(false);
        noviceGuidanceView.carUpGradeBtn.SetActive(false);

        noviceGuidanceView.elevatorSkill.SetActive(false);
        noviceGuidanceView.carSkill.SetActive(false);

        noviceGuidanceView.elevatorManager.SetActive(false);
        noviceGuidanceView.carManager.SetActive(false);

        noviceGuidanceView.groundCoins.SetActive(false);

        noviceGuidanceView.elevatorProfitSpeed.SetActive(false);
        noviceGuidanceView.carProfitSpeed.SetActive(false);

        noviceGuidanceView.miningCoinsBtn.SetActive(false);
        noviceGuidanceView.miningSuperCoinsBtn.SetActive(false);

        noviceGuidanceView.elevatorAvenue.SetActive(false);
        noviceGuidanceView.elevator.SetActive(false);
        noviceGuidanceView.elevatorMiner.SetActive(false);
        noviceGuidanceView.car.SetActive(false);

        noviceGuidanceView.elevatorProgress.SetActive(false);
        noviceGuidanceView.carProgress.SetActive(false);
    }

    /// <summary>
    /// Subscribes before any step runs so that no message which advances the tutorial is missed. It
    /// then opens the background dialog mask (closed again in Destroy()), reports the start to
    /// analytics and builds the first step.
    /// </summary>
    void Start()
    {
        Scribe(messenger);
        messenger.Post("msg.util.open.dialog");//打开背景遮罩
        UmengManager.SendEvent("MainPage_GuideTask_Process", SNED_KEY, SNED_START_VALUE);
        NoviceGuidanceInit();

    }


    /// <summary>
    /// Handlers run whenever their message arrives, whatever key holds, so each one guards itself
    /// with a flag, a counter, a list or stepState.
    /// </summary>
    private void Scribe(Messenger messenger)
    {
        messenger.Subscribe("msg.step.mine", stepMineResult);//点击金矿的返回函数
        messenger.Subscribe("msg.step.eight", step8Result);//手动挖矿返回
        messenger.Subscribe("msg.corridors.add.coins", step9);
        messenger.Subscribe("msg.step.nine", step9Result);//升级矿层返回
        messenger.Subscribe("msg.ground.addcoin", step10);
        messenger.Subscribe("msg.start.ten.show.view", step10ShowView);

        messenger.Subscribe("msg.car.request.msg.collect", step10Result);
        messenger.Subscribe("msg.step.eleven", step11);
        // Int payloads carry ADD_CAR_MANAGER, ADD_ELEVATOR_MANAGER or ADD_CORRIDORS_MANAGER.
        messenger.Subscribe<int>("msg.guid.add.manager", AddManager);//添加管理员后的生成
        messenger.Subscribe<int>("msg.guid.cancel.guideto", CancelGuideTo);//取消通知
        messenger.Subscribe<int>("msg.guid.hide.guideto", HideGuideTo);//点击管理员后隐藏通知
        messenger.Subscribe("msg.coincenter.respone.corridor.result", step19Result);
        messenger.Subscribe("msg.step.twentythree", step23);
    }

    /// <summary>
    /// 新手资源加载
    /// </summary>
    private void NoviceGuidanceInit()
    {
        // The mask is created first and ClickBtn after it, so the button sits above the mask among
        // NoviceGuidance's children.
        mask =
            Instantiate(
                Resources.Load("NoviceGuidance/Mask"), NoviceGuidance.transform) as GameObject;


        ClickBtn = (Instantiate(
            Resources.Load("NoviceGuidance/ClickBtn"), NoviceGuidance.transform) as GameObject).GetComponent<Button>();

        // Achieve is the only handler on ClickBtn, so each click advances to whatever step key
        // currently selects.
        ClickBtn.onClick.AddListener(Achieve);



        Step1();
    }

    /// <summary>
    /// 第1步，镐子按钮
    /// </summary>
    private void Step1()
    {
        //向新手引导层添加下层信息
        guideContent =
            Instantiate(
                Resources.Load("NoviceGuidance/StepFirst"), NoviceGuidance.transform) as GameObject;

        // Making ClickBtn the last sibling draws it over the new step prefab, so the click reaches
        // it.
        ClickBtn.transform.SetAsLastSibling();
        // key becomes 2, so the first click runs Step2.
        key++;
    }

    private void Step2()
    {
        // ClickBtn is hidden here, so only the button inside the StepTwo prefab can advance the
        // tutorial, by calling Achieve in its place.
        ClickBtn.gameObject.SetActive(false);

        guideContent =
            Instantiate(
                Resources.Load("NoviceGuidance/StepTwo"), NoviceGuidance.transform) as GameObject;

        guideContent.GetComponentInChildren<Button>().onClick.AddListener(Achieve);

        key++;
    }

    /// <summary>
    /// 第3步，发现矿山
    /// </summary>
    private void Step3()
    {
        // ClickBtn returns for the dialog steps. The helper and dialog box created here are reused
        // and toggled by later steps until Destroy().
        ClickBtn.gameObject.SetActive(true);
        GuidePeople = Instantiate(
            Resources.Load("NoviceGuidance/GuidePeople"), NoviceGuidance.transform) as GameObject;

        DialogBox = Instantiate(
            Resources.Load("NoviceGuidance/DialogBox"), NoviceGuidance.transform) as GameObject;
        DialogBox.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "哇哦！恭喜你发现了这座矿山，谁知道地下埋了什么！从现在起。它属于你了哟！";

        ClickBtn.transform.SetAsLastSibling();
        key++;
    }

    /// <summary>
    /// 第4步，解锁新奥秘之矿
    /// </summary>
    private void Step4()
    {
        // First control revealed. step5Result hides it again and step20 shows it for good.
        noviceGuidanceView.miningCoinsBtn.SetActive(true);
        DialogBox.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "点击新矿层，赶紧开启你的挖矿之旅吧！";
        ClickBtn.transform.SetAsLastSibling();
        key++;
    }

    /// <summary>
    /// 第5步，开采奥秘之矿
    /// </summary>
    private void Step5()
    {
        // The overlay and ClickBtn are hidden so the player can tap the mine itself. key stays 5,
        // and the tutorial resumes only when msg.step.mine reaches stepMineResult.
        GuidePeople.SetActive(false);
        DialogBox.SetActive(false);
        mask.SetActive(false);
        ClickBtn.gameObject.SetActive(false);

        guideContent =
            Instantiate(
                Resources.Load("NoviceGuidance/StepFive"), Canvas.transform) as GameObject;
    }

    /// <summary>
    /// 第五步返回,防止第22步没有被销毁
    /// </summary>
    private void stepMineResult()
    {
        // destroyStepTwentyTwo turns true only after step5Result has run once, so the first mine
        // message skips this call.
        if (destroyStepTwentyTwo)
        {
            DestroyStepTwentyTwo();
        }

        step5Result();
    }

    /// <summary>
    /// 第五步返回
    /// </summary>
    private void step5Result()
    {
        // Runs once; later mine messages fall through.
        if (firstStep5Result)
        {
            End();
            noviceGuidanceView.miningCoinsBtn.SetActive(false);
            // Visible but not interactable, so clicks during the one-second wait before Step7
            // cannot reach Achieve.
            ClickBtn.interactable = false;
            ClickBtn.gameObject.SetActive(true);
            noviceGuidanceView.elevator.SetActive(true);
            noviceGuidanceView.elevatorAvenue.SetActive(true);

            // Scene object found by its clone name and kept hidden until step13 introduces
            // managers.
            manager = GameObject.Find("Manager(Clone)");
            manager.SetActive(false);

            StartCoroutine(startStep6());

            firstStep5Result = false;
            destroyStepTwentyTwo = true;
        }
    }

    /// <summary>
    /// Waits one second of scaled game time, then runs Step7.
    /// </summary>
    IEnumerator startStep6()
    {
        yield return new WaitForSeconds(1);
        Step7();
    }

    /// <summary>
    /// 第6步，技能教学
    /// </summary>
    private void Step7()
    {
        // Restores the overlay hidden in Step5 and makes ClickBtn clickable again. key becomes 6,
        // so the next click runs Step8.
        mask.SetActive(true);
        GuidePeople.SetActive(true);
        DialogBox.SetActive(true);
        DialogBox.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "点击矿工，赶紧挖出第一桶金吧！";

        ClickBtn.gameObject.SetActive(true);
        ClickBtn.interactable = true;
        ClickBtn.transform.SetAsLastSibling();
        key++;
    }

    /// <summary>
    /// 第8步，技能指导
    /// </summary>
    private void Step8()
    {
        // Same pattern as Step5: key stays 6 while the StepEight prompt waits for gameplay.
        // step8Result removes the prompt, and key moves on only in step11.
        mask.SetActive(false);
        GuidePeople.SetActive(false);
        DialogBox.SetActive(false);
        ClickBtn.gameObject.SetActive(false);

        guideContent = Instantiate(
            Resources.Load("NoviceGuidance/StepEight"), Canvas.transform) as GameObject;
    }

    /// <summary>
    /// 第八步返回
    /// </summary>
    private void step8Result()
    {
        if (Fisrtstep8Result)
        {
            End();
            Fisrtstep8Result = false;
        }
    }

    /// <summary>
    /// 第九步返回，向仓库运输
    /// </summary>
    private void step9()
    {
        // Reveals the surface coins and the elevator miner the first time coins reach the
        // corridor; step9Result removes this prompt.
        if (firstAddCoins)
        {
            noviceGuidanceView.groundCoins.SetActive(true);
            noviceGuidanceView.elevatorMiner.SetActive(true);
            guideContent = Instantiate(
                Resources.Load("NoviceGuidance/StepNine"), Canvas.transform) as GameObject;
            firstAddCoins = false;
        }
    }

    /// <summary>
    /// 第九步矿工提示（升级层数）
    /// </summary>
    private void step9Result()
    {
        if (firstNineResult)
        {
            End();
            firstNineResult = false;
        }
    }

    /// <summary>
    /// 派出小车
    /// </summary>
    private void step10()
    {
        // Shows the car and posts the start-move message the first time ground coins are added.
        if (firstSendCar)
        {
            noviceGuidanceView.car.SetActive(true);
            messenger.Post("msg.start.car.move");
            firstSendCar = false;
        }
    }

    private void step10ShowView()
    {
        // Shows the step 10 prompt once; step10Result removes it when the car collect message
        // arrives.
        if (firstShowStepTen)
        {
            guideContent = Instantiate(
                Resources.Load("NoviceGuidance/StepTen"), Canvas.transform) as GameObject;
            firstShowStepTen = false;
        }
    }

    /// <summary>
    /// 小车矿工提示（升级小车）
    /// </summary>
    private void step10Result()
    {
        if (firstTenResult)
        {
            End();
            firstTenResult = false;
        }
    }

    private void step11()
    {
        // Runs once. It restores the dialog and ClickBtn after the message-driven steps and raises
        // key to 7, so the next click runs step12.
        if (firstShowStepEleven)
        {
            guideContent =
                Instantiate(
                    Resources.Load("NoviceGuidance/StepEleven"), NoviceGuidance.transform) as GameObject;

            // The prefab's first child is the arrow, and its bounce offsets are measured from its
            // current local y.
            GameObject arrow = guideContent.transform.GetChild(0).gameObject;
            SetEndPosition(arrow.transform.localPosition.y - UP_ONE_DISTANCE,
                           arrow.transform.localPosition.y - UP_TWO_DISTANCE, arrow.transform.localPosition.y,
                           arrow);
            StartUpAnimator();

            // The fourth child of TopTile is copied over the mask so it appears highlighted;
            // step12 destroys the copy.
            coins = CopyUICanvasGameObject(
                GameObject.Find("TopTile").transform.GetChild(3).gameObject,
                NoviceGuidance);
            GuidePeople.SetActive(true);
            GuidePeople.transform.SetAsLastSibling();
            DialogBox.SetActive(true);
            DialogBox.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text =
                "挖出金矿然后出售，第一笔收入已经到账了哟";
            DialogBox.transform.SetAsLastSibling();
            ClickBtn.gameObject.SetActive(true);
            ClickBtn.transform.SetAsLastSibling();
            key++;

            firstShowStepEleven = false;
        }
    }

    private void step12()
    {
        // Removes the highlighted copy and the step 11 prompt; key becomes 8.
        Destroy(coins);
        End();
        DialogBox.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "聘请一些合格的管理员，让矿山自动运转起来吧";
        mask.SetActive(true);
        key++;
    }

    /// <summary>
    /// 第13步，添加管理员,聘请管理员按钮
    /// </summary>
    private void step13()
    {
        // Hides the dialog overlay so the player can hire managers. key stays 8 until all three
        // manager guides are passed and step15 raises it.
        mask.SetActive(false);
        GuidePeople.SetActive(false);
        DialogBox.SetActive(false);
        ClickBtn.gameObject.SetActive(false);

        manager.SetActive(true);//显示管理员
        noviceGuidanceView.elevatorManager.SetActive(true);
        noviceGuidanceView.carManager.SetActive(true);
        // Stored in StepThirteen rather than guideContent, so End calls made meanwhile do not
        // remove it; step13Result destroys it.
        StepThirteen =
            Instantiate(
                Resources.Load("NoviceGuidance/StepThirteen"), Canvas.transform) as GameObject;
    }

    /// <summary>
    /// 添加管理员教学
    /// </summary>
    /// <param name="obj"></param>
    private void AddManager(int obj)
    {
        // Values other than the three manager constants are ignored.
        switch (obj)
        {
            case ADD_CAR_MANAGER:
                AddCarManager();
                break;

            case ADD_ELEVATOR_MANAGER:
                AddElevatorManager();
                break;

            case ADD_CORRIDORS_MANAGER:
                AddCorridorManager();
                break;
        }
    }

    /// <summary>
    /// 小车
    /// </summary>
    private void AddCarManager()
    {
        // An arrow that HideGuideTo hid earlier is shown again, and its bounce restarts from the
        // position HideGuideTo restored.
        if (CarManagerGuideTo != null)
        {
            CarManagerGuideTo.SetActive(true);
            SetEndPosition(CarManagerGuideTo.transform.localPosition.y - DOWN_ONE_DISTANCE,
                           CarManagerGuideTo.transform.localPosition.y - DOWN_TWO_DISTANCE,
                           CarManagerGuideTo.transform.localPosition.y,
                           CarManagerGuideTo);
            StartDownAnimator();
            // Moving the whole overlay to the last sibling draws the arrow above the other UI
            // under the same parent.
            NoviceGuidance.transform.SetAsLastSibling();
        }
        else
        {
            // With no arrow, one is created only the first time. After CancelGuideTo destroys it,
            // Unity's null check treats the field as null, but the flag is already false, so
            // nothing is shown.
            if (FirstAddCarManager)
            {
                CarManagerGuideTo = Instantiate(
                    Resources.Load("NoviceGuidance/GuideTo"), NoviceGuidance.transform) as GameObject;

                // Saves the start position that HideGuideTo restores.
                carVector3 = CarManagerGuideTo.transform.localPosition;
                SetEndPosition(CarManagerGuideTo.transform.localPosition.y - DOWN_ONE_DISTANCE,
                               CarManagerGuideTo.transform.localPosition.y - DOWN_TWO_DISTANCE,
                               CarManagerGuideTo.transform.localPosition.y,
                               CarManagerGuideTo);
                StartDownAnimator();
                NoviceGuidance.transform.SetAsLastSibling();
                FirstAddCarManager = false;
            }
        }
    }

    /// <summary>
    /// 直达电梯
    /// </summary>
    private void AddElevatorManager()
    {
        // Same flow as AddCarManager, using the elevator arrow, its flag and its saved position.
        if (ElevatorManagerGuideTo != null)
        {
            ElevatorManagerGuideTo.SetActive(true);
            SetEndPosition(ElevatorManagerGuideTo.transform.localPosition.y - DOWN_ONE_DISTANCE,
                           ElevatorManagerGuideTo.transform.localPosition.y - DOWN_TWO_DISTANCE,
                           ElevatorManagerGuideTo.transform.localPosition.y,
                           ElevatorManagerGuideTo);
            StartDownAnimator();
            NoviceGuidance.transform.SetAsLastSibling();
        }
        else
        {
            if (FirstAddElevatorManager)
            {
                ElevatorManagerGuideTo = Instantiate(
                    Resources.Load("NoviceGuidance/GuideTo"), NoviceGuidance.transform) as GameObject;

                elevatorVector3 = ElevatorManagerGuideTo.transform.localPosition;
                SetEndPosition(ElevatorManagerGuideTo.transform.localPosition.y - DOWN_ONE_DISTANCE,
                               ElevatorManagerGuideTo.transform.localPosition.y - DOWN_TWO_DISTANCE,
                               ElevatorManagerGuideTo.transform.localPosition.y,
                               ElevatorManagerGuideTo);
                StartDownAnimator();
                NoviceGuidance.transform.SetAsLastSibling();
                FirstAddElevatorManager = false;
            }
        }
    }

    /// <summary>
    /// 传输带
    /// </summary>
    private void AddCorridorManager()
    {
        // Same flow as AddCarManager, using the corridor arrow, its flag and its saved position.
        if (CorridorManagerGuideTo != null)
        {
            CorridorManagerGuideTo.SetActive(true);
            SetEndPosition(CorridorManagerGuideTo.transform.localPosition.y - DOWN_ONE_DISTANCE,
                           CorridorManagerGuideTo.transform.localPosition.y - DOWN_TWO_DISTANCE,
                           CorridorManagerGuideTo.transform.localPosition.y,
                           CorridorManagerGuideTo);
            StartDownAnimator();
            NoviceGuidance.transform.SetAsLastSibling();
        }
        else
        {
            if (FirstAddCorridorManager)
            {
                CorridorManagerGuideTo = Instantiate(
                    Resources.Load("NoviceGuidance/GuideTo"), NoviceGuidance.transform) as GameObject;

                corridorVector3 = CorridorManagerGuideTo.transform.localPosition;
                SetEndPosition(CorridorManagerGuideTo.transform.localPosition.y - DOWN_ONE_DISTANCE,
                               CorridorManagerGuideTo.transform.localPosition.y - DOWN_TWO_DISTANCE,
                               CorridorManagerGuideTo.transform.localPosition.y,
                               CorridorManagerGuideTo);
                StartDownAnimator();
                NoviceGuidance.transform.SetAsLastSibling();
                FirstAddCorridorManager = false;
            }
        }
    }

    /// <summary>
    /// 取消引导
    /// </summary>
    private void CancelGuideTo(int managerType)
    {
        // Each type counts once, so passCount goes from 0 to at most 3. Reaching 3 does not
        // advance the tutorial by itself; the next HideGuideTo call checks it.
        if (!cancelledManagerTypes.Contains(managerType))
        {
            switch (managerType)
            {
                case ADD_CAR_MANAGER:
                    Destroy(CarManagerGuideTo);
                    passCount++;
                    cancelledManagerTypes.Add(managerType);
                    break;

                case ADD_ELEVATOR_MANAGER:
                    Destroy(ElevatorManagerGuideTo);
                    passCount++;
                    cancelledManagerTypes.Add(managerType);
                    break;

                case ADD_CORRIDORS_MANAGER:
                    Destroy(CorridorManagerGuideTo);
                    passCount++;
                    cancelledManagerTypes.Add(managerType);
                    break;
            }
        }
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    /// <param name="managerType"></param>
    private void HideGuideTo(int managerType)
    {
        // Acts until all three guides are passed; after that every hide message is ignored.
        if (FirstHideGuideTo)
        {
            switch (managerType)
            {
                case ADD_CAR_MANAGER:

                    if (CarManagerGuideTo != null)
                    {
                        // Stops the down loop and puts the arrow back at its saved start, so the
                        // next AddCarManager measures its bounce from there.
                        CancelAnimator();
                        CarManagerGuideTo.transform.localPosition = carVector3;
                        CarManagerGuideTo.SetActive(false);
                    }
                    else
                    {
                        // Without an arrow, the matching hint inside StepThirteen is hidden
                        // instead: child 2 for the car, 1 for the elevator, 0 for the corridor.
                        StepThirteen.transform.GetChild(2).gameObject.SetActive(false);
                    }

                    break;

                case ADD_ELEVATOR_MANAGER:
                    if (ElevatorManagerGuideTo != null)
                    {
                        CancelAnimator();
                        ElevatorManagerGuideTo.transform.localPosition = elevatorVector3;
                        ElevatorManagerGuideTo.SetActive(false);
                    }
                    else
                    {
                        StepThirteen.transform.GetChild(1).gameObject.SetActive(false);
                    }

                    break;

                case ADD_CORRIDORS_MANAGER:
                    if (CorridorManagerGuideTo != null)
                    {
                        CancelAnimator();
                        CorridorManagerGuideTo.transform.localPosition = corridorVector3;
                        CorridorManagerGuideTo.SetActive(false);
                    }
                    else
                    {
                        StepThirteen.transform.GetChild(0).gameObject.SetActive(false);
                    }

                    break;
            }


            // Checked after every hide message, whatever its type. Example: cancels for -2, -1 and
            // 1 leave passCount at 3, and the next hide message then runs step13Result.
            if (passCount == 3)
            {


                step13Result();
                FirstHideGuideTo = false;
            }
        }
    }

    /// <summary>
    /// 第十三步返回
    /// </summary>
    private void step13Result()
    {
        // Removes the hire prompt and runs steps 14 and 15 straight away.
        Destroy(StepThirteen);
        step14();
    }

    private void step14()
    {
        // Reveals the idle income display that step15 then highlights.
        noviceGuidanceView.idleIncome.SetActive(true);
        step15();
    }

    /// <summary>
    /// 第14步，挂机收益
    /// </summary>
    private void step15()
    {
        // Same layout as step11, this time copying the second TopTile child; key becomes 9.
        guideContent =
            Instantiate(
                Resources.Load("NoviceGuidance/StepFifteen"), NoviceGuidance.transform) as GameObject;

        GameObject arrow = guideContent.transform.GetChild(0).gameObject;
        SetEndPosition(arrow.transform.localPosition.y - UP_ONE_DISTANCE,
                       arrow.transform.localPosition.y - UP_TWO_DISTANCE, arrow.transform.localPosition.y,
                       arrow);
        StartUpAnimator();

        idleIncome = CopyUICanvasGameObject(
            GameObject.Find("TopTile").transform.GetChild(1).gameObject,
            NoviceGuidance);
        GuidePeople.SetActive(true);
        GuidePeople.transform.SetAsLastSibling();
        DialogBox.SetActive(true);
        DialogBox.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "在你忙碌的时间里，你的矿山也会持续产生收益，记得回来领取哦！";
        DialogBox.transform.SetAsLastSibling();
        ClickBtn.gameObject.SetActive(true);
        ClickBtn.transform.SetAsLastSibling();
        key++;
    }


    private void step16()
    {
        // Removes the highlighted copy; key becomes 10.
        Destroy(idleIncome);
        mask.SetActive(true);
        DialogBox.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "不同的管理员有不同的技能哦，稍后自己探索吧！";
        ClickBtn.transform.SetAsLastSibling();
        key++;
    }

    private void step17()
    {
        DialogBox.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "持续升级矿层，产量会翻倍。下面尝试把矿层升到5级吧！";
        // Posts true on the corridor upgrade button state message ahead of step19. This step shows
        // no prefab, and key becomes 11.
        messenger.Post("msg.corridor.upgradle.button.state", true);
        key++;
    }

    /// <summary>
    /// 第19步，升级矿层
    /// </summary>
    private void step19()
    {
        // Hides the whole overlay. key stays 11 until the corridor reaches level 5 and step20
        // runs.
        Hide();
        guideContent = Instantiate(
            Resources.Load("NoviceGuidance/StepNineteen"), Canvas.transform) as GameObject;
    }

    /// <summary>
    /// 第19步返回
    /// </summary>
    private void step19Result()
    {
        // Counts every corridor result message since Start. Starting from 1, the fourth message
        // makes it 5 and ends the step; later messages push it past 5, so this branch runs once.
        corridorGrade++;
        if (corridorGrade == 5)
        {
            End();
            step20();
        }
    }

    private void step20()
    {
        // Reveals the speed and progress displays and the remaining top controls, highlights
        // copies of them over the mask, then shows the dialog; key becomes 12.
        noviceGuidanceView.elevatorProfitSpeed.SetActive(true);
        noviceGuidanceView.elevatorProgress.SetActive(true);
        noviceGuidanceView.carProfitSpeed.SetActive(true);
        noviceGuidanceView.carProgress.SetActive(true);
        noviceGuidanceView.miningCoinsBtn.SetActive(true);
        noviceGuidanceView.superCoins.SetActive(true);

        mask.SetActive(true);

        // Copies of warehouse and corridor children are placed over the mask at the originals'
        // screen positions; step21 destroys all six.
        elevatorProgress = CopyGameObject(
            GameObject.Find("GroundWarehourse").transform.GetChild(4).gameObject,
            NoviceGuidance);
        elevatorSpeed = CopyGameObject(
            GameObject.Find("GroundWarehourse").transform.GetChild(5).gameObject,
            NoviceGuidance);

        carProgress = CopyGameObject(GameObject.Find("GeneralWarehouse").transform.GetChild(2).gameObject, NoviceGuidance);
        carSpeed = CopyGameObject(
            GameObject.Find("GeneralWarehouse").transform.GetChild(3).gameObject, NoviceGuidance);

        corridorsProgress = CopyGameObject(
            GameObject.Find("CorridorsContent(Clone)").transform.GetChild(6).gameObject,
            NoviceGuidance);
        corridorsSpeed = CopyGameObject(
            GameObject.Find("CorridorsContent(Clone)").transform.GetChild(7).gameObject,
            NoviceGuidance);

        GuidePeople.SetActive(true);
        GuidePeople.transform.SetAsLastSibling();
        DialogBox.SetActive(true);
        DialogBox.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text =
            "时刻关注你的资产增长，要留意生产和运输的速度匹配哦，这样才会事半功倍哟！";
        DialogBox.transform.SetAsLastSibling();
        ClickBtn.gameObject.SetActive(true);
        ClickBtn.transform.SetAsLastSibling();
        key++;
    }

    /// <summary>
    /// 第21步，拥有足够coin可挖上层矿
    /// </summary>
    private void step21()
    {
        // Removes the six copies made in step20; key becomes 13.
        Destroy(elevatorProgress);
        Destroy(elevatorSpeed);
        Destroy(carProgress);
        Destroy(carSpeed);
        Destroy(corridorsProgress);
        Destroy(corridorsSpeed);

        DialogBox.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text =
            "1000金币即可挖开第二层金矿，地下的宝藏就等着你去探索啦~";
        mask.SetActive(true);
        key++;
    }

    private void step22()
    {
        // Hides the overlay and shows the step 22 prompt; key stays 13 until step23 runs. The
        // prompt lives outside guideContent, so only DestroyStepTwentyTwo removes it, on a later
        // mine message.
        Hide();
        StepTwentyTwo = Instantiate(
            Resources.Load("NoviceGuidance/StepTwentyTwo"), Canvas.transform) as GameObject;

        stepState = true;
    }

    /// <summary>
    /// 第23步，员工发现奥秘之矿
    /// </summary>
    private void step23()
    {
        // Acts only once and only after step22 has set stepState, so an earlier step 23 message is
        // ignored; key becomes 14.
        if (firstStepTwentyThree && stepState)
        {
            mask.SetActive(true);
            GuidePeople.SetActive(true);
            DialogBox.SetActive(true);
            DialogBox.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "你的员工发现了了不得的东西呢，快打开来看看吧！";
            ClickBtn.gameObject.SetActive(true);
            firstStepTwentyThree = false;
            key++;
        }
    }

    /// <summary>
    /// 第24步，新手引导结束
    /// </summary>
    private void step24()
    {
        GuidePeople.SetActive(false);

        DialogBox.SetActive(false);

        guideContent = Instantiate(
            Resources.Load("NoviceGuidance/StepTwentyFour"), NoviceGuidance.transform) as GameObject;
        ClickBtn.transform.SetAsLastSibling();

        // Stores the completion flag under msg.game.novice.complete and reports the finish. key
        // becomes 15, so the next click runs the final case.
        PlayerPrefsUtil.SetBool("msg.game.novice.complete", true);
        UmengManager.SendEvent("MainPage_GuideTask_Process", SNED_KEY, SNED_END_VALUE);
        key++;
    }

    /// <summary>
    /// 线性方法调用，防止步骤错乱
    /// </summary>
    private void Achieve()
    {
        // Every click first removes the current step prefab, then runs the step that key selects.
        // Steps that wait on gameplay (Step5, Step8, step13, step19, step22) leave key unchanged
        // and hide ClickBtn. Their follow-up handlers (Step7, step11, step15, step20, step23)
        // raise key and show the button again.
        End();
        switch (key)
        {
            case 2:
                Step2();
                break;

            case 3:
                Step3();
                break;

            case 4:
                Step4();
                break;

            case 5:
                Step5();
                break;

            case 6:
                Step8();
                break;

            case 7:
                step12();
                break;

            case 8:
                step13();
                break;

            case 9:
                step16();
                break;

            case 10:
                step17();
                break;

            case 11:
                step19();
                break;

            case 12:
                step21();
                break;

            case 13:
                step22();
                break;

            case 14:
                step24();
                break;

            case 15:
                // Final click: grants 1000 coins and tears the tutorial down.
                TopTitileGameModel.Instance.AddSumCoins(1000); //送1000金币
                Destroy();
                break;
        }
    }

    /// <summary>
    /// 状态完成，销毁资源
    /// </summary>
    private void End()
    {
        // Only guideContent is removed; StepThirteen and StepTwentyTwo are held in their own
        // fields and are not affected.
        Destroy(guideContent);
    }

    /// <summary>
    /// Removes the step 22 prompt only after step5Result has run; mine messages call this once
    /// destroyStepTwentyTwo is set.
    /// </summary>
    private void DestroyStepTwentyTwo()
    {
        if (!firstStep5Result)
        {
            Destroy(StepTwentyTwo);
            destroyStepTwentyTwo = true;
        }
    }

    /// <summary>
    /// 第25步，销毁资源
    /// </summary>
    private void Destroy()
    {
        // Switches on the controls that Init hid and no earlier step revealed, removes the overlay
        // objects and the view component, and closes the dialog mask opened in Start. Calls with
        // an argument resolve to Object.Destroy, not to this method.
        noviceGuidanceView.buttonSign.SetActive(true);
        noviceGuidanceView.buttonWheel.SetActive(true);
        noviceGuidanceView.buttonAscension.SetActive(true);
        noviceGuidanceView.buttonData.SetActive(true);
        noviceGuidanceView.buttonMap.SetActive(true);
        noviceGuidanceView.carUpGradeBtn.SetActive(true);
        noviceGuidanceView.elevatorUpGradeBtn.SetActive(true);
        noviceGuidanceView.miningSuperCoinsBtn.SetActive(true);
        noviceGuidanceView.elevatorSkill.SetActive(true);
        noviceGuidanceView.carSkill.SetActive(true);
        Destroy(mask);
        Destroy(GuidePeople);
        Destroy(DialogBox);
        // Destroying the Button removes only that component; its GameObject goes when
        // NoviceGuidance is destroyed on the next line.
        Destroy(ClickBtn);
        Destroy(NoviceGuidance);
        Destroy(noviceGuidanceView);
        messenger.Post("msg.util.close.dialog");
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    private void Hide()
    {
        // Hides the shared overlay, ClickBtn included, while a step waits on gameplay.
        mask.SetActive(false);
        GuidePeople.SetActive(false);
        DialogBox.SetActive(false);
        ClickBtn.gameObject.SetActive(false);
    }

    private GameObject CopyUICanvasGameObject(GameObject targetObject, GameObject canvas)
    {
        // For UI under TopTile: the copy is parented to the overlay, given the original's world
        // position so it sits over it, and drawn last so it shows above the mask.
        GameObject

            copy = GameObject.Instantiate<GameObject>(targetObject, canvas.transform);
        copy.transform.position = targetObject.transform.position;
        copy.transform.SetAsLastSibling();
        return copy;
    }

    private GameObject CopyGameObject(GameObject targetObject, GameObject canvas)
    {
        // For objects placed in the scene: the copy keeps its local values and is then moved by
        // SetUIPosition to the original's on-screen spot.
        GameObject copy = GameObject.Instantiate<GameObject>(targetObject, canvas.transform, false);
        SetUIPosition(targetObject, copy.transform.GetComponent<RectTransform>());
        copy.transform.SetAsLastSibling();
        return copy;
    }

    private void SetUIPosition(GameObject m_3dObject, RectTransform uiObject)
    {
        // Projects the world position to the screen through Camera.main, then into the local space
        // of the copy's parent. The null camera is the form used for a screen-space overlay
        // canvas. If the point cannot be mapped, the copy keeps its earlier anchoredPosition.
        Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(
            Camera.main,
            m_3dObject.transform.position);
        Vector2 uiPos;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(
            uiObject.parent.GetComponent<RectTransform>(),
            screenPos,
            null,
            out uiPos))
        {
            uiObject.anchoredPosition = uiPos;
        }
    }

    private void SetEndPosition(float firstPosition, float secondPosition, float thirdPositipon,
                                GameObject arrowObject)
    {
        // Only stores the targets; the loop itself starts with StartUpAnimator or
        // StartDownAnimator.
        lowPosition = firstPosition;
        this.secondPosition = secondPosition;
        hightPositipon = thirdPositipon;
        arrow = arrowObject;
    }

    private void StartUpAnimator()
    {
        // Alternates legs: the first pass goes to secondPosition in 0.3 s, the next to lowPosition
        // in 0.5 s, and each is followed by a 0.6 s return to hightPositipon. With a start y of 0
        // the arrow goes 0, -0.25, 0, -0.8, 0, -0.25 and so on.
        Tweener y;
        if (upLable)
        {
            y = arrow.transform.DOLocalMoveY(this.secondPosition, 0.3f);
            upLable = false;
        }
        else
        {
            y = arrow.transform.DOLocalMoveY(lowPosition, 0.5f);
            upLable = true;
        }

        y.OnComplete(ContineUpAnimator);
    }

    private void ContineUpAnimator()
    {
        // Each return leg starts the next pass, so the loop never stops on its own, and
        // CancelAnimator does not hold these tweens.
        arrow.transform.DOLocalMoveY(hightPositipon, 0.6f).OnComplete(StartUpAnimator);
    }

    private void StartDownAnimator()
    {
        // The first pass goes to secondPosition in 0.3 s, the next to hightPositipon in 0.5 s, and
        // each pass ends with a 0.6 s move to lowPosition. With the DOWN offsets and a start y of
        // 0: 0, -0.55, -0.8, 0, -0.8, -0.55 and so on. downLable is never reset, so a restarted
        // loop may begin with either leg.
        if (downLable)
        {
            bounceTween = arrow.transform.DOLocalMoveY(this.secondPosition, 0.3f);
            downLable = false;
        }
        else
        {
            bounceTween = arrow.transform.DOLocalMoveY(hightPositipon, 0.5f);
            downLable = true;
        }

        bounceTween.OnComplete(ContineDownAnimator);
    }

    private void ContineDownAnimator()
    {
        // Stored so CancelAnimator can kill the return leg as well as the bounce leg.
        returnTween = arrow.transform.DOLocalMoveY(lowPosition, 0.6f);
        returnTween.OnComplete(StartDownAnimator);
    }

    /// <summary>
    /// Kill(false) stops bounceTween and returnTween without running their OnComplete callbacks,
    /// which ends the down-bounce loop. Only the down-bounce tweens are stored here.
    /// </summary>
    private void CancelAnimator()
    {
        if (bounceTween != null)
        {
            bounceTween.Kill(false);
        }

        if (returnTween != null)
        {
            returnTween.Kill(false);
        }
    }

    #endregion
}
