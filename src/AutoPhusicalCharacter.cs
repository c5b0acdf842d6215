/*
 * Subclass of the parabolic mover for characters. Init repeats the base launch setup and also
 * switches the local player's AI into the Jump state. FixedUpdate runs the base flight step, then
 * returns the local player to Std on the step where flight ends within StopDistance.
 */
using UnityEngine;
using Ixvovik;

/// <summary>
/// 角色物理
/// </summary>
public class AutoPhusicalCharacter : AutoPhysical
{
    public override void Init(Transform pointA, Transform pointB)
    {
        if (!isBign)
        {
            _Pawn = GetComponent<Pawn>();
            StartPos = pointA;
            pointB.position -= pointB.forward / 10;
            EndPos = pointB;

            // Same time rule as the base class: in Distace mode, or while time is unset, the
            // flight time is the distance divided by ShotSpeed.
            if (_flymode == Flymode.Distace || time == 0)//根据速度获得时间
            {
                time = Vector3.Distance(pointA.position, pointB.position) / ShotSpeed;
            }

            transform.position = pointA.position;
            speed = new Vector3((pointB.position.x - pointA.position.x) / time, (pointB.position.y - pointA.position.y) / time - 0.5f * g * time, (pointB.position.z - pointA.position.z) / time);
            Gravity = Vector3.zero;
            transform.LookAt(EndPos);
            // Only the local player's state machine is driven here; other pawns launched this way
            // get only the trajectory.
            if (_Pawn == ActorManager.Instance.LocalPlayer)
            {
                ActorManager.Instance.LocalPlayer.AIAgent.StateMech.SetNextState(AI_STATE.Jump);
            }
        }

    }

    //效果控制
    public override void FixedUpdate()
    {
        var wasBign = isBign;
        base.FixedUpdate();
        if (wasBign)//如果在飞过程，检测是否到终点
        {
           float dis = Vector3.Distance(StartPos.transform.position, EndPos.transform.position);
            if (dis <= StopDistance && _Pawn == ActorManager.Instance.LocalPlayer)
            {          
               // wasBign is read before base.FixedUpdate, which clears isBign once within
               // StopDistance.
               ActorManager.Instance.LocalPlayer.AIAgent.StateMech.SetNextState(AI_STATE.Std);
               
            }
        }
    }
}
