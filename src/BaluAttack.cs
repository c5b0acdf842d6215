/*
 * Runs a left or right attack for the boss. OnStart plays attack sound 1 and cross-fades to the
 * matching animation state. OnUpdate drives one-shot events from _startTime: after
 * _letLansDeadDelay it runs the deadLans block once, and for Right it turns the scene object
 * "scene/Fly_Light" into a physics body and pushes it. After _prapreTime it plays the hit sound
 * once. The task stays Running until _duration has elapsed and then succeeds.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Ixvovik;

[TaskCategory("HFire")]
[TaskDescription("Boss Balu 释放技能，左右攻击")]
public class BaluAttack : HCanInterruptAction
{
    /// <summary>
    /// The enum's integer value indexes lansIds (Left 0, Right 1), so its order must match that
    /// array.
    /// </summary>
    public enum AttackDirect
    {
        Left,
        Right,
    }

    public AttackDirect attackDirect = AttackDirect.Left;

    /// <summary>
    /// With the defaults (5, 3, 3), the deadLans block runs at 3 s, the hit sound just after 3 s,
    /// and Success comes just after 5 s.
    /// </summary>
    public float _duration = 5.0f;
        
    float _startTime;
    bool _hurted;

    public float _prapreTime = 3f;                  // Boss balu 动作执行需要的时间，在此设置为动作打中人之前耗时
    public float _letLansDeadDelay = 3f;

    bool deadLans = false;

    int[] lansIds = new int[]{1227, 1229};

    public override void OnStart()
    {
        _startTime = Time.time;
        _hurted = false;
        deadLans = false;
            
        // Both directions play attack sound 1; only the animation state name differs.
        switch (attackDirect)
        {
            case AttackDirect.Left:
                if (_aiAgent.BSndEffect != null)
                {
                    _aiAgent.BSndEffect.PlayAttack(1);
                }
                _aiAgent.AniAgent.CrossFade("Base.Attack.left", 0.1f);
                break;
            case AttackDirect.Right:
                if (_aiAgent.BSndEffect != null)
                {
                    _aiAgent.BSndEffect.PlayAttack(1);
                }
                _aiAgent.AniAgent.CrossFade("Base.Attack.right", 0.1f);
                break;
        }
    }

    public override TaskStatus OnUpdate()
    {
        if (Time.time - _startTime >= _letLansDeadDelay)
        {
            // deadLans and _hurted are set but never cleared here; OnStart clears them, so each
            // one-shot block runs once per run of the task.
            if (!deadLans)
            {
                deadLans = true;
                int lansId = lansIds[(int)attackDirect];

                AIPlayerBase localPlayer = ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase;

                if (attackDirect == AttackDirect.Right)
                {
                    GameObject flyLightObj = GameObject.Find("scene/Fly_Light");
                    if (flyLightObj != null)
                    {
                        Rigidbody rb = flyLightObj.GetComponent<Rigidbody>();
                        // Enabling gravity and turning off kinematic hands the object to physics,
                        // so the impulse of 200 along the normalized boss forward actually moves
                        // it.
                        rb.useGravity = true;
                        rb.isKinematic = false;
                        Vector3 force = UnityEngine.Vector3.Normalize(_aiAgent.cachedTr.forward);
                        rb.AddForceAtPosition(force * 200f, flyLightObj.transform.position, ForceMode.Impulse);
                    }
                }
            }
        }

        // The strict > here against >= above means that on a tick exactly at 3 s the deadLans
        // block runs but the hit sound waits a tick.
        if (!_hurted && Time.time - _startTime > _prapreTime)
        {
            if (_aiAgent.BSndEffect != null)
            {
                _aiAgent.BSndEffect.PlayHit();
            }
            _hurted = true;
        }
        
        // Success comes on the first tick where elapsed time is strictly greater than _duration.
        if (Time.time - _startTime <= _duration)
            return TaskStatus.Running;
        else
            return TaskStatus.Success;
    }

    public override void OnEnd()
    {

    }
}
