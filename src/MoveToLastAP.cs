/*
 * Moves the agent at speed2 toward the last attack point and succeeds when navigation ends. Each
 * hit during the move starts a blink: the tree is disabled and the agent goes invisible. After 0.2
 * s it is parked far off-map. One second later it reappears at the next stored attack point, or
 * where it vanished once those run out, and the tree and movement resume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using FrameWork;
using FrameWork.HotUpdate;
using Ixvovik;

public class MoveToLastAP : HAction
{
    /// <summary>
    /// Goes up by one per blink and is never reset. Once it reaches aps.Length, a blink brings the
    /// agent back where it vanished.
    /// </summary>
    private int curIndex = 0;
    private Vector3 vanishPos;
    private Vector3[] aps;
    public override void OnStart()
    {
        _aiAgent._botMoveAgent.SetMoveSpeed(this._aiAgent.AcOwner.ConfigData.speed2);
        _aiAgent.StateMech.SetNextState(AI_STATE.Move);
        _aiAgent._botMoveAgent.MoveTo(_aiAgent.GetLastAttackPoint());
    }

    public override TaskStatus OnUpdate()
    {
        // Arrival is checked before death, so an agent that reaches its goal succeeds even if its
        // owner is no longer alive.
        if (_aiAgent._botMoveAgent.IsNavAgentMoveEnd())
        {
            return TaskStatus.Success;
        }
        if(!_aiAgent.AcOwner.IsAlived)
        {
            return TaskStatus.Failure;
        }
        if(_aiAgent.BeHit)
        {
            // BeHit is cleared before blinking so the same hit does not start a second blink on
            // the next update.
            _aiAgent.BeHit = false;
            Blink();
        }
        return TaskStatus.Running;
    }

    public void Blink()
    {
        _aiAgent.CurBt.DisableBehavior(true);
        _aiAgent.StateMech.SetNextState(AI_STATE.Invisible);
        var points = this._aiAgent.GetAllAttackPoints();
        // The last attack point is left out. With three points, aps holds the first two, so the
        // first two blinks land on them and every later blink returns to vanishPos.
        this.aps = new Vector3[points.Length -1];
        for(int i=0; i < points.Length - 1; i ++)
        {
            aps[i] = points[i].transform.position;
        }
        Debug.Log("speed:" + _aiAgent._botMoveAgent.CurrentMoveSpeed);
        StartCoroutine(this.WaitInvisible());
    }
    private IEnumerator WaitInvisible()
    {
        yield return CoroutineUtil.WaitTime(0.2f);
        // Read after the 0.2 s wait but before ShowEffect moves the agent off-map, so the return
        // spot is where the agent stood when it vanished.
        this.vanishPos = this._aiAgent.transform.position;
        ShowEffect(false);
        StartCoroutine(this.BlinkToPoint());
    }
    private IEnumerator BlinkToPoint()
    {
        yield return CoroutineUtil.WaitTime(1);
        var targetPoint = Vector3.zero;
        if (this.curIndex < this.aps.Length){
            var point = this.aps[this.curIndex];
            targetPoint = point;
            _aiAgent.BeHit = false;
            this._aiAgent.transform.position = targetPoint;
            ShowEffect(true);
            this.curIndex += 1;
        }else{
            _aiAgent.BeHit = false;
            this._aiAgent.transform.position = this.vanishPos;
            ShowEffect(true);
        }
    }
    void ShowEffect(bool show){
        var cur_pos = this._aiAgent.transform.position;
        if(!show){
            _aiAgent.CurBt.DisableBehavior(true);
            // Moving a million units out on each axis hides the agent without deactivating its
            // object.
            this._aiAgent.transform.localPosition =new Vector3(100*10000f, 100*10000f, 100*10000f);
            
        }else{
            _aiAgent.CurBt.EnableBehavior();
            _aiAgent.StateMech.SetNextState(AI_STATE.Move);
            _aiAgent._botMoveAgent.ContinueMove(0f);
        }
        var blinkObj = PoolUtils.Spawn(_aiAgent._BlinkEffect, EPoolType.Effect);
        blinkObj.SetActive(true);
        // cur_pos was read before the move, so the vanish effect plays where the agent stood
        // rather than at the off-map spot.
        blinkObj.transform.position = show ? this._aiAgent.transform.position : cur_pos;
        
        PoolUtils.Despawn(blinkObj, 1f, EPoolType.Effect);
    }
}
