/*
 * Plays one scripted action for a monk reaching this way point, then hands control back. Idle,
 * Defense and Attack pause movement and disable the behavior tree, wait in a coroutine, and end in
 * ResumeBT. ResumeBT sets the walk or run speed and animation from AnimNext, then re-enables the
 * tree and movement. Walk and Run only change speed and animation. Attack repeats against one
 * target until AttackCount hits land, then kills it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Ixvovik;
using FrameWork.HotUpdate;

//僧侣移动动画
public class WayPointTrigger_Monk : WayPointTrigger
{
    [Tooltip("当前点的动画类型")]
    public AnimMonk Anim;
    [Tooltip("到下一个点的动画类型")]
    public NextAnimMonk AnimNext;
    private Ixvovik.AIBehaviorAgent _enemy;

    private Animator _animator;
    [Tooltip("Idle时间")]
    public float IdleTime = 2f;
    [Tooltip("防御时间")]
    public float DefenseTime = 1f;
    [Tooltip("攻击次数")]
    public int AttackCount = 2;
    private int curAtkCount = 0;
    private const float attackTime = 1f;
    private Pawn _target = null;
    public override bool OnTrigger(WayPoint wayPoint, GameObject sender)
    {

        // The agent and animator are cached from the first sender only, and later triggers reuse
        // them whatever object arrives.
        if (_enemy == null)
        {
            _enemy = sender.GetComponent<Ixvovik.AIBehaviorAgent>();
            _animator = _enemy.transform.GetComponent<Animator>();
        }
        switch (Anim)
        {
            case AnimMonk.Idle:
                Idle();
                break;
            case AnimMonk.Walk:
                Walk();
                break;
            case AnimMonk.Run:
                Run();
                break;
            case AnimMonk.Defense:
                Defense();
                break;
            case AnimMonk.Attack:
                Attack();
                break;
        }
        return true;
    }

    public void Idle()
    {
        _animator.CrossFade("Base.Idle", 0.1f);  //设置赋值动态状态暂停
        _enemy._botMoveAgent.PauseMove();  //行走暂停
        _enemy.CurBt.DisableBehavior(true); //禁用Ai行为树
        StartCoroutine(WaitUntilIdle());
    }

    IEnumerator WaitUntilIdle()
    {
        yield return CoroutineUtil.WaitTime(IdleTime);

        ResumeBT();
    }

    private void Walk()
    {

        _enemy._botMoveAgent.SetMoveSpeed(_enemy.AcOwner.ConfigData.speed);
        _animator.CrossFade("Base.Walk", 0.1f);//赋值动窗该状态

    }

    private void Run()
    {

        _enemy._botMoveAgent.SetMoveSpeed(_enemy.AcOwner.ConfigData.speed2);
        _animator.CrossFade("Base.Run", 0.1f);//赋值动窗该状态
    }

    private void Defense()
    {
        _enemy._botMoveAgent.PauseMove();//行走暂停
        _enemy.CurBt.DisableBehavior(true); //禁用Ai行为树
        _animator.CrossFade("Base.Defense", 0.1f);
        // StateMech._state is set directly, so the agent counts as defending during the
        // DefenseTime wait.
        _enemy.StateMech._state = AI_STATE.Defense;
        StartCoroutine(WaitUntilDefense());
    }

    private void Attack()
    {
        // SeekTarget keeps a live target, so repeated Attack calls from the loop below strike the
        // same pawn.
        SeekTarget();
        _enemy._botMoveAgent.PauseMove();//行走暂停
        _enemy.CurBt.DisableBehavior(true); //禁用Ai行为树
        _animator.CrossFade("Base.Attack", 0.1f);
        StartCoroutine(WaitUntilAttack());
    }

    IEnumerator WaitUntilDefense()
    {
        yield return CoroutineUtil.WaitTime(DefenseTime);

        ResumeBT();
    }

    IEnumerator WaitUntilAttack()
    {
        // With AttackCount 2, the first hit raises curAtkCount to 1 and attacks again. The second
        // hit raises it to 2, so the target is killed and the monk resumes. On each hit the
        // target's own movement and tree are stopped and it enters the hurt state.
        yield return CoroutineUtil.WaitTime(attackTime);

        if (_target != null)
        {
            var enemy = (_target.AIAgent as Ixvovik.AIBehaviorAgent);
            enemy._botMoveAgent.PauseMove();
            enemy.CurBt.DisableBehavior(true);
            enemy.EnterHurtState(null);

            curAtkCount++;

            if (curAtkCount < AttackCount)
            {
                Attack();
            }
            else
            {
                KillTarget();
                ResumeBT();
            }

        }
        else
        {
            // With no target there is no hit, and the monk goes straight back to its route.
            ResumeBT();
        }
    }

    void SeekTarget()
    {
        if (_target != null && _target.IsAlived)
            return;

        var enemy = _enemy.SeekEnemy() as Pawn;
        if (enemy != null)
        {
            _target = enemy;
            _enemy.SetTarget(_target);
        }
        else
        {
            Debug.LogError("没有找到最近的敌人");
        }
    }


    void KillTarget()
    {
        // KillTarget only hits a target that is still alive.
        if (_target != null && _target.IsAlived)
        {
            _target.OnHit(10000);
        }
    }
    void ResumeBT()
    {
        // Any AnimNext value other than Run falls back to Walk. The tree is re-enabled only after
        // the speed is set.
        switch (AnimNext)
        {
            case NextAnimMonk.Run:
                Run();
                break;
            case NextAnimMonk.Walk:
                Walk();
                break;
            default:
                Walk();
                break;
        }

        _enemy.CurBt.EnableBehavior(); //开启行为树
        _enemy._botMoveAgent.ContinueMove(0); //开启行走
    }
    //根据优先级找目标
    Pawn GetTargetByType(char type)
    {
        // Maps a priority digit to a target: '1' is the local player, and '2' to '6' give the
        // nearest pawn of the listed type. Any other character logs an error and returns null.
        switch (type)
        {
            case '1':
                return ActorManager.Instance.LocalPlayer;

            case '2':
                return _enemy.GetNearnestPawnByType(SPawnType.FriendlyForces);

            case '3':
                return _enemy.GetNearnestPawnByType(SPawnType.People);

            case '4':
                return _enemy.GetNearnestPawnByType(SPawnType.Hostage);

            case '5':
                return _enemy.GetNearnestPawnByType(SPawnType.Informer);
            case '6':
                return _enemy.GetNearnestPawnByType(SPawnType.Car_FriendlyForces);
            default:
                Log.E("-------------->>>请配置攻击优先级!!!");
                return null;
        }
    }
}
