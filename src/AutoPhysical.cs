/*
 * Moves an object along a ballistic arc from a start transform to an end transform, by its own
 * integration rather than the physics engine. Init fixes the flight time and launch velocity, and
 * Bign starts the flight. Each FixedUpdate adds the gravity accumulated since launch to that
 * velocity and moves the transform. When the start and end transforms come within StopDistance,
 * flight stops; for a pawn other than the local player, a scripted head attack and ragdoll throw
 * then run. The MoveEnd event, or the public MoveEnd, stops flight early.
 */
using System;
using UnityEngine;
using Ixvovik;

/// <summary>
/// ///////////////////通用计算方法。更加流畅的抛物线，不用理会非匀速运动//单位：同一物体一样；距离：同一物体（空气阻力不做计算）
/// 根据轨道对象用顶点设置其实点和终点，并结合速度设定，t = 1/s * sqrt(2H/-g + H^2/(-2gL) + L^2/(-2gH))(L始端跟目标端的水平距离，H始端与目标的垂直距离)【匀加速上投运动理论公式】
/// 获取当前帧预期位置，给予下一帧预期速度确保当前帧到达
/// 事例：AddForce:2000不会产生匀速直线运动效果，缕清分析
/// </summary>
public class AutoPhysical : MonoBehaviour
{
    public float time;//从出发点到终点的时间
    public float ShotSpeed = 10f;//速度
    public float g = -10f;
    public float StopDistance;//停止运动的最小距离

    protected Vector3 speed;
    protected Vector3 Gravity;//受重力影响化解到每帧的速度
    protected Vector3 currentAngle;

    protected Transform StartPos;//始端位置
    protected Transform EndPos;//终点位置
    protected bool isBign;//是否进入路径
    protected Pawn _Pawn;
    public Flymode _flymode;

    [Tooltip("处决扔出力量")]
    public float Force;

    void Awake()
    {
        EventDispatcher.RegEvent("MoveEnd", MoveEnd);
    }

    void OnDestroy()
    {
        EventDispatcher.UnRegEvent("MoveEnd", MoveEnd);
    }
    void Start()
    {

    }

    //初始化对象位置、终点、t时间
    public virtual void Init(Transform pointA, Transform pointB)
    {
        // Ignored while flying, so a running arc can't be retargeted.
        if (!isBign)
        {
            _Pawn = GetComponent<Pawn>();
            StartPos = pointA;
            // Pulls the end point back 0.1 units against its own forward. This moves the passed-in
            // transform itself, so each Init call shifts it again.
            pointB.position -= pointB.forward / 10;
            EndPos = pointB;

            if (_flymode ==Flymode.Distace || time == 0)//根据速度获得时间
            {
                time = Vector3.Distance(pointA.position, pointB.position) / ShotSpeed;
            }

            transform.position = pointA.position;
            // Launch velocity chosen so the arc reaches B after time seconds. The horizontal parts
            // are distance over time; the vertical part is dy/time minus 0.5·g·time to offset the
            // fall. For example, dy 0, time 2 and g -10 give vy 10, which rises and falls back in
            // 2 seconds.
            speed = new Vector3((pointB.position.x - pointA.position.x) / time, (pointB.position.y - pointA.position.y) / time - 0.5f * g * time, (pointB.position.z - pointA.position.z) / time);
            Gravity = Vector3.zero;
            transform.LookAt(EndPos);
        }

    }

    /// <summary>
    /// 开始飞行
    /// </summary>
    public virtual void Bign()
    {     
        isBign = true;
        if (HeartCD.Instance.Isbx)
        {
            BattleControl.Instance.EndBreathIcon();
        }
        // Gravity is computed from dTime, so dTime must restart at zero for each flight.
        dTime = 0;//计时置零
    }
    private float dTime;
    //效果控制
    public virtual void FixedUpdate()
    {
        if (isBign)//如果在飞过程，检测是否到终点
        {
            // dTime is advanced before use, so the first step already applies one tick of gravity.
            // For example, after 3 steps of 0.02 s with g -10, Gravity.y is -0.6.
            Gravity.y = g * (dTime += Time.fixedDeltaTime);//计算1帧的重力值
            transform.position += (speed + Gravity) * Time.fixedDeltaTime;
            float dis = Vector3.Distance(StartPos.transform.position, EndPos.transform.position);
            if (dis <= StopDistance)
            {
                isBign = false;
                if (_Pawn != null && _Pawn != ActorManager.Instance.LocalPlayer)
                {
                        PVECameraController.Instance.ShakeCamera(90, 1, 9, 0.25f);

                            //让主角跑到头颅位置
                            ActorManager.Instance.LocalPlayer.AIAgent.RiotAttckHead(() =>
                            {
                                if (_Pawn._aiAgent.AcOwner._head != null)
                                {
                                    // Damage of the configured hp plus 10000 exceeds full health,
                                    // and is applied with isKill set as a head hit.
                                    _Pawn.OnHit(_Pawn, _Pawn.ConfigData.hp + 10000, _Pawn.transform.position, -_Pawn.transform.forward, BodyType.Head, _Pawn._aiAgent.AcOwner._head.gameObject, isKill: true);
                                }


                            },
                            () =>
                            {
                                ActorManager.Instance.LocalPlayer.AIAgent.RiotAttck(() =>
                                {
                                    _Pawn.AIAgent.AniAgent.Disabled();
                                   _Pawn.AIAgent.AcOwner._ragdollAgent.ShowFightDead(ActorManager.Instance.LocalPlayer.transform.forward, Force, ActorManager.Instance.LocalPlayer.transform.position);

                                    PVECameraController.Instance.ShakeCamera(90, 1, 9, 0.25f);
                                    PVECameraController.Instance.UnLockCamera();
                                },
                                () =>
                                {
                                    ActorManager.Instance.LocalPlayer.AIAgent.StateMech.SetNextState(AI_STATE.Std);                                   
                                    ActorManager.Instance.LocalPlayer.AIAgent._weaponManager.ThirdWeapon.RecoveyReload();
                                    PVEUIManager.Instance.HideAttackControl(false);
                      
                                  
                                }
                                );
                            });
                }
            }
        }

    }

    public virtual void MoveEnd()
    {
        isBign = false;
    }

    //降低时间缩放
    public void SlowTime()
    {
        { Time.timeScale = 0.25f; }
    }

    static Action ago;

    /// <summary>
    /// Handler registered in Awake under "MoveEnd"; like the public MoveEnd, it only clears the
    /// flight flag.
    /// </summary>
    private object[] MoveEnd(bool hasCallback, object[] options)
    {        
        isBign = false;
        return null;
    }

}
