/*
 * Runs one miner's work loop: walk out, cohesion, digging, walk back, then stand and post an
 * add-coins message. Each phase sets the animator integer and runs a DOTween tween whose
 * OnComplete starts the next phase. The tweens are built once with auto-kill off, so later trips
 * restart them. A walk message names the miner by floor and index, while accelerate messages use
 * the combined miner id and rescale every tween and the animator.
 */
using BFF;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MinerViewModel : AbstractViewModel
{
    public const string MINER_ANIMATOR_SIGN = "Miner";
    public const float MINER_DELAY_TIME = 0.3f;
    public const int STATUS_STAND = 1;
    public const int STATUS_GO = 2;
    public const int STATUS_COHESION1 = 3;
    public const int STATUS_DIG = 4;
    public const int STATUS_COHESION2 = 5;
    public const int STATUS_BACK = 6;
    private float velocity = 1;
    private Vector3 initialPosition;
    private Animator animator;
    private int minerId;
    private Tween tweenGo;
    private Tween tweenBack;
    private Tween tweenDig;
    private Tween tweenCohesion;
    private int floor;
    private const float endPositionX = 2; //移动的距离
    public const float ANIMATOR_DEFAULT_SPEED = 1.5f;
    public const float DIG_TIME = 1.5f;
    public const float MOVE_COHESION = 1.1533333f;
    public const float MOVE_TIME = 1.5f;

    protected override void Setup()
    {
        messenger.Subscribe<IntAndInt>("msg.corridors.miner.move", Go);
        messenger.Subscribe<IntAndFloat>("msg.manager.accelerate", Accelerate);
        initialPosition = transform.localPosition;
        animator = gameObject.GetComponent<Animator>();
    }

    public void SetFloorAndMinerId(int floor, int id)
    {
        this.floor = floor;
        minerId = id;

        SpriteRenderer spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        // Adds 5 minus the id to the sorting order, so miner 1 gets +4 and miner 5 gets +0,
        // drawing lower ids in front.
        spriteRenderer.sortingOrder = spriteRenderer.sortingOrder + (MinerFactory.MINER_MAX_NUMBER - minerId);
    }

    protected override void OnStart()
    {
        gameObject.GetComponent<Button>().onClick.AddListener(OnMinerClick);
    }

    private void Accelerate(IntAndFloat obj)
    {
        // Accelerate messages carry the combined id from MinerModel, split back into floor and
        // index here.
        IntAndInt floorAndId = MinerModel.GetFloorAndId(obj.Data1);
        if (floorAndId.Data1 == floor && floorAndId.Data2 == minerId)
        {
            velocity = obj.Data2;
            SetAnimatorSpeed(obj.Data2);
            animator.speed = obj.Data2 * ANIMATOR_DEFAULT_SPEED;
        }
    }

    private void SetAnimatorSpeed(float timeScale)
    {
        if (tweenGo != null)
        {
            tweenGo.timeScale = timeScale;
        }

        if (tweenBack != null)
        {
            tweenBack.timeScale = timeScale;
        }

        if (tweenDig != null)
        {
            tweenDig.timeScale = timeScale;
        }

        if (tweenCohesion != null)
        {
            tweenCohesion.timeScale = timeScale;
        }
        
        
        // Animator speed is velocity times 1.5, so velocity 2 gives 3.
        animator.speed = velocity * ANIMATOR_DEFAULT_SPEED;
    }

    private void OnMinerClick()
    {
        messenger.Post("msg.miner.click",new IntAndInt(floor,minerId));
        //新手引导
        messenger.Post("msg.step.eight");
    }

    private void Stand()
    {
        animator.SetInteger(MINER_ANIMATOR_SIGN, STATUS_STAND);
    }

    private void Go(IntAndInt msg)
    {
        if (msg == null || msg.Data1 != floor || msg.Data2 != minerId)
            return;
        animator.SetInteger(MINER_ANIMATOR_SIGN, STATUS_GO);
        if (tweenGo == null)
        {
            // Targets an absolute local x: miner 1 walks to 2 - 0.4 = 1.6 and miner 3 walks to 2.
            tweenGo = transform.DOLocalMoveX(endPositionX + MinerFactory.POS_OFFSET[minerId - 1], MOVE_TIME)
                .SetEase(Ease.Linear).OnComplete(Cohesion).OnUpdate(UpdateStatus).SetAutoKill(false);
            tweenGo.timeScale = velocity;
        }
        else
        {
            tweenGo.Restart();
        }
    }

    private void UpdateStatus()
    {
        // If a walk starts while the return tween is still playing, that return is forced to its
        // end and the walk replays from its start; the walking state is then re-asserted if
        // another state was set.
        if (tweenBack != null && tweenBack.IsPlaying())
        {
            tweenBack.Complete();
            tweenGo.Restart();
        }
        if (animator.GetInteger(MINER_ANIMATOR_SIGN) != STATUS_GO)
        {
            animator.SetInteger(MINER_ANIMATOR_SIGN, STATUS_GO);
        }
    }

    private void Cohesion()
    {
        animator.SetInteger(MINER_ANIMATOR_SIGN, STATUS_COHESION1);
        if (tweenCohesion == null)
        {
            // The scale tween toward 1 serves as a timed wait of MOVE_COHESION seconds at velocity
            // 1; its OnComplete starts digging.
            tweenCohesion = transform.DOScale(1, MOVE_COHESION).SetEase(Ease.Linear).SetAutoKill(false);
            tweenCohesion.timeScale = velocity;
            tweenCohesion.OnComplete(Dig);
        }
        else
        {
            tweenCohesion.Restart();
        }

    }

    private void Dig()
    {
        animator.SetInteger(MINER_ANIMATOR_SIGN, STATUS_DIG);
        if (tweenDig == null)
        {
            // Same timed-wait pattern, lasting DIG_TIME seconds at velocity 1 and ending in the
            // walk back.
            tweenDig = transform.DOScale(1, DIG_TIME).SetEase(Ease.Linear).SetAutoKill(false);
            tweenDig.timeScale = velocity;
            tweenDig.OnComplete(Back);
        }
        else
        {
            tweenDig.Restart();
        }
    }

    private void Back()
    {
        //新手引导
        messenger.Post("msg.step.twentythree");

        animator.SetInteger(MINER_ANIMATOR_SIGN, STATUS_BACK);
        if (tweenBack == null)
        {
            // Returns to the local x recorded in Setup, scaled by the current velocity like the
            // outward walk.
            tweenBack = transform.DOLocalMoveX(initialPosition.x, MOVE_TIME).SetEase(Ease.Linear)
                .OnComplete(End).SetAutoKill(false);
            tweenBack.timeScale = velocity;
        }
        else
        {
            tweenBack.Restart();
        }
    }

    private void End()
    {
        Stand();
        // The coin message carries no payload.
        messenger.Post("msg.corridors.add.coins");
    }
}
