/*
 * Runs a configured special behavior for a ninja arriving at a way point, after a short delay.
 * Walk and Run switch state and speed. Attack re-enables the tree and gives the agent targetPoint
 * as its special position. Blink vanishes with an effect, reappears at targetPoint and then runs
 * whatever trigger sits on that point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Ixvovik;
using FrameWork.HotUpdate;

public enum Behaviors
{
    Walk,
    Run,
    Blink,
    Attack,
    None
}

//忍者的点路径特殊行为
public class WayPointTrigger_NinjiaBehavior : WayPointTrigger
{
    public Behaviors behavior;
    public float delay = 0.1f;
    public Transform targetPoint = null;
    private Ixvovik.AIBehaviorAgent _enemy;

    private IEnumerator Blink()
    {
        if (targetPoint == null)
        {
            Debug.LogError("闪现点不能为空！！！");
            yield break;
        }

        // The agent is set Invisible and paused first. After 0.5 s the effect plays and the object
        // is hidden, then BlinkToPoint waits 1 s before moving it.
        _enemy.StateMech.SetNextState(AI_STATE.Invisible, true);
        _enemy._botMoveAgent.PauseMove();//行走暂停

        yield return CoroutineUtil.WaitTime(0.5f);

        if (_enemy._BlinkEffect != null)
        {
            //执行土遁
            ShowEffect(false);

            _enemy.CurBt.DisableBehavior(true); //禁用Ai行为树
            // These coroutines run on this trigger rather than on the ninja, so they keep going
            // while ShowEffect(false) has the ninja's object deactivated.
            StartCoroutine(BlinkToPoint());
        }
        else
        {
            Debug.LogError("土遁特效没有配置！！！");
        }
    }

    IEnumerator BlinkToPoint()
    {
        yield return CoroutineUtil.WaitTime(1);
        _enemy.transform.position = targetPoint.position;
        ShowEffect(true);

        _enemy.CurBt.EnableBehavior();
        _enemy._botMoveAgent.ContinueMove(0);

        PointTrigger(targetPoint);
    }

    private void PointTrigger(Transform blinkPoint)
    {
        // If the target point carries its own trigger, that trigger decides what happens next.
        // Otherwise the ninja resumes walking at its normal speed.
        WayPointTrigger trigger = blinkPoint.GetComponent<WayPointTrigger>();
        if (trigger != null)
        {
            trigger.OnTrigger(blinkPoint.GetComponent<WayPoint>(), _enemy.gameObject);
        }
        else
        {
            _enemy.CurBt.EnableBehavior();
            _enemy.StateMech.SetNextState(AI_STATE.Walk, false);
            _enemy._botMoveAgent.SetMoveSpeed(_enemy.AcOwner.ConfigData.speed);
        }
    }

    private void ShowEffect(bool show)
    {
        _enemy.transform.gameObject.SetActive(show);

        // The pooled effect is placed at the ninja's position and returned to the pool after 3
        // seconds. This happens once on vanishing and once on reappearing.
        GameObject effect = PoolUtils.Spawn(_enemy._BlinkEffect, EPoolType.Effect);
        effect.SetActive(true);
        effect.transform.position = _enemy.transform.position;
        PoolUtils.Despawn(effect, 3f, EPoolType.Effect);
    }

    public override bool OnTrigger(WayPoint wayPoint, GameObject sender)
    {
        if (_enemy == null)
        {
            // The agent is cached from the first sender only.
            _enemy = sender.GetComponent<Ixvovik.AIBehaviorAgent>();
        }



        StartCoroutine(WaitDelay());
        return true;
    }

    IEnumerator WaitDelay()
    {
        yield return CoroutineUtil.WaitTime(delay);

        switch (behavior)
        {
            case Behaviors.Walk:
                _enemy.StateMech.SetNextState(AI_STATE.Walk, false);
                _enemy._botMoveAgent.SetMoveSpeed(_enemy.AcOwner.ConfigData.speed);
                break;

            case Behaviors.Run:
                _enemy.StateMech.SetNextState(AI_STATE.Move, false);
                _enemy._botMoveAgent.SetMoveSpeed(_enemy.AcOwner.ConfigData.speed2);
                break;

            case Behaviors.Blink:
                StartCoroutine(Blink());
                break;

            case Behaviors.Attack:
                _enemy.CurBt.EnableBehavior();
                _enemy.specialAP = targetPoint.position;
                break;

            case Behaviors.None:
                _enemy.CurBt.EnableBehavior();
                break;

        }
    }


    IEnumerator WaitMoveTo()
    {
        Debug.Log("move to:" + targetPoint.name);
        _enemy._botMoveAgent.MoveTo(targetPoint.position);
        yield return CoroutineUtil.WaitTime(6f);

        PointTrigger(targetPoint);
    }
}
