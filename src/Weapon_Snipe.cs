/*
 * Sniper weapon that adds scope sway, a scope-close timer and a laser sight to the base weapon.
 * InitWeaponData sets the sway size from field of view and weapon skew values and loads four phase
 * durations from the current pulse effect, which the Hb and Bt methods can replace later. For the
 * local player while standed in the Std or Hit state, each update steps through four breathing
 * phases, eases the camera along the current direction and refreshes the aim point. The laser,
 * when assigned, is drawn from _port to whatever a raycast hits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Ixvovik;
public class Weapon_Snipe:HWeaponBase
{

    [Header("*狙击步枪专有配置")]
    [Tooltip("开镜音效")]
    public AudioClip openScopeSound;
    [Tooltip("关镜音效")]
    public AudioClip closeScopeSound;
    [Tooltip("射线")]
    public Laser laser;                                //激光
    [HideInInspector]
    protected SnipeScopeInfo scopeInfo;

    /// <summary>
    /// Ignored while BtManager reports isInBt, so an effect set by BtResretWaggle stays in force.
    /// Both methods rebuild breathTimes with exactly four durations, one per phase.
    /// </summary>
    public void HbResretWaggle(Ixvovik.PulseEffect _pulseeffect)//心跳实时替换战术晃动
    {
        if (!BtManager.Instance.isInBt)
        {
            this.pulseeffect = _pulseeffect;
            breathTimes.Clear();
            breathTimes.Add(pulseeffect.T1);
            breathTimes.Add(pulseeffect.T2);
            breathTimes.Add(pulseeffect.T3);
            breathTimes.Add(pulseeffect.T4);
        }

    }

    public void BtResretWaggle(Ixvovik.PulseEffect _pulseeffect)//战术替换心跳晃动
    {
            this.pulseeffect = _pulseeffect;
            breathTimes.Clear();
            breathTimes.Add(pulseeffect.T1);
            breathTimes.Add(pulseeffect.T2);
            breathTimes.Add(pulseeffect.T3);
            breathTimes.Add(pulseeffect.T4);

    }

    /// <summary>
    /// Scales the current reload time by a, unless the local player's master weapon is mid-reload;
    /// an a of 0.8 turns 2 s into 1.6 s.
    /// </summary>
    public void HbResertReloadTime(float a)//心跳改变换弹时间
    {
        AIPlayerBase _Local_Player = _owner._aiAgent as AIPlayerBase;

        if (!_Local_Player._weaponManager.MasterWeapon.IsReloading)
        {
            _currReloadTime = _currReloadTime * a;
        }
       
    }
    Ixvovik.PulseEffect pulseeffect = new PulseEffect();//心跳参数
    bool up = true;//心跳参数

    float _radiusHb = 1.0f;
    List<float> breathTimes = new List<float>();
    bool canwaggle = true;
    float lastChangeWaggleDirTime;
    Vector2 totalwaggleDelta;
    Vector2 curWaggleDirection;
    bool isPlayerStand;
    bool isLastIsAiming;
    float DeltaX;
    float DeltaY;
    Vector2 Delta;
    float DeltaXoffset;
    float k1;
    float k2;
    float k3;
    int BreathPhase;
    float CameraMoveExponential;
    float dearingTime;

    /// <summary>
    /// Once the current phase's duration has passed, the next phase starts and takes its own
    /// duration from breathTimes.
    /// </summary>
    private void OnUpdateWeaponWhenPlayerHold()
    {
        if (Time.realtimeSinceStartup > lastChangeWaggleDirTime + dearingTime)
        {
            dearingTime = breathTimes[BreathPhase];
            lastChangeWaggleDirTime = Time.realtimeSinceStartup;
            float maxS = WeaponInfo.skewing_k;
            // k3 is a fresh random skew within ±skewing_k for each phase and scales both axes by 1
            // + k3.
            k3 = UnityEngine.Random.Range(-maxS, maxS);
            DeltaX = k1 * k2 * (1f + k3);//参数        
            DeltaXoffset = UnityEngine.Random.Range(-DeltaX, DeltaX);//Y轴比例是个动态值             


 // Phase 0 moves up, phase 2 moves down by the same amount, and phases 1 and 3 hold height. Each
 // phase gets a random sideways part within ±DeltaX.
 if (BreathPhase == 0)
            {
                DeltaY = k1* (1f + k3);
                DeltaXoffset = UnityEngine.Random.Range(-DeltaX, DeltaX);
            }
            else if ((BreathPhase == 1) || (BreathPhase == 3))
            {
                DeltaY =0f;
                DeltaXoffset = UnityEngine.Random.Range(-DeltaX, DeltaX);
            }
            else if (BreathPhase == 2)
            {
                DeltaY = -(k1 * (1f + k3));
                DeltaXoffset = UnityEngine.Random.Range(-DeltaX, DeltaX);
            }
            Delta = new Vector2(DeltaXoffset, DeltaY);
            curWaggleDirection = Delta;

            // Wraps 3 back to 0, so BreathPhase always indexes one of the four breathTimes
            // entries.
            BreathPhase++;
            if (BreathPhase>3)
                {
                BreathPhase = 0;
                }



        }
        float timeout = Time.realtimeSinceStartup - lastChangeWaggleDirTime;
        float percentageOfPass = 0;
        // Eases speed in and out of each phase. With exponent 2 and a 1 s phase, t = 0.25 and t =
        // 0.75 both give 1 − 0.5625 = 0.4375 and t = 0.5 gives 0.75, so motion peaks mid-phase.
        if (timeout > dearingTime / 2)//缓入缓出
        {
            percentageOfPass = 1 - (float)Math.Pow(
                (timeout / dearingTime), CameraMoveExponential);
        }
        else
        {
            percentageOfPass = 1 - (float)Math.Pow(
                (1 - timeout / dearingTime), CameraMoveExponential);
        }

        // A waggle_speed of 0 multiplies the accumulated offset by the frame time every frame,
        // which shrinks it toward zero for frame times under a second.
        if (pulseeffect.waggle_speed == 0)//减少平衡值呼吸的偏移量
        {
            totalwaggleDelta *= Time.unscaledDeltaTime;
        }
        else
        {
            totalwaggleDelta += curWaggleDirection * percentageOfPass * pulseeffect.waggle_speed * Time.unscaledDeltaTime;
        }
        PVECameraController.Instance.WaggleCamera(totalwaggleDelta.x,totalwaggleDelta.y);

       UpdateAimPoint();
    }

    private Vector3 botLaserRayAimPoint;

    /// <summary>
    /// k1 is the camera's field of view divided by the stage's real_fov, times skewing_y; fov 20,
    /// real_fov 60 and skewing_y 0.3 give 0.1. DeltaX adds the skewing_x factor k2.
    /// </summary>
    public override void InitWeaponData(Ixvovik.WeaponInfo info, int level = 0, WeaponData data = null)
    {
        scopeInfo = new SnipeScopeInfo();
        CameraMoveExponential = StaticValueManager.Instance.GetStaticValue(StaticType.WeaponPowerGrow);
        base.InitWeaponData(info, level, data);
        float maxS = info.skewing_k;
        k3 = UnityEngine.Random.Range(-maxS, maxS);

        k1 = PVECameraController.Instance.Core.fieldOfView / SectionManager.Instance.stageLevel.real_fov * WeaponInfo.skewing_y;
            k2 = WeaponInfo.skewing_x;

            DeltaY = k1 * (1f + k3);
            DeltaX = k1 * k2 * (1f + k3);       
        pulseeffect = HeartBeatingManager.Instance.CurPulseEffect;
        Delta = new Vector2(DeltaX, DeltaY);
        // Appends to breathTimes, whereas HbResretWaggle and BtResretWaggle clear it first.
        breathTimes.Add(pulseeffect.T1);
        breathTimes.Add(pulseeffect.T2);
        breathTimes.Add(pulseeffect.T3);
        breathTimes.Add(pulseeffect.T4);
    }

    public override bool Reload()
    {
        bool isReload = base.Reload();
        // Other owners only hide the laser. For the local player, a started reload arms the
        // scope-close timer and clears the camera punch angle.
        if (!_owner._aiAgent.IsLocalPlayer)
        {
            setLaserRayVisible(false);
            return isReload;
        }
        if (isReload)
        {

            closeScopeTimer = scopeInfo.closeScopeModifier;
            if (_owner._aiAgent.IsLocalPlayer)
            {
                //JL清除、狙击平衡问题
                PVECameraController.Instance.WeaponPunchAngle = Vector3.zero;
            }
        }

        return isReload;
    }

    public override void SetLaserRayAimPoint(Vector3 aimPoint)
    {
        // Stored for the laser in OnUpdateWeapon; a point within 0.1 of the world origin makes the
        // laser follow _port.forward instead.
        botLaserRayAimPoint = aimPoint;
    }

    public void setLaserRayVisible(bool bVisible)
    {
        if (laser != null)
        {
            laser.gameObject.SetActive(bVisible);
        }
    }
    
    protected override void OnUpdateWeapon()
    {
        base.OnUpdateWeapon();
        if (_owner._aiAgent._groupId == GROUP_ID.LocalPlayer)
        {
            AIPlayerBase localPlayer = _owner._aiAgent as AIPlayerBase;

            // When the player becomes standed, the accumulated sway resets, so sway always starts
            // centred.
            if (isPlayerStand != localPlayer.IsStanded())
            {
                isPlayerStand = localPlayer.IsStanded();
                if (isPlayerStand)
                {
                    totalwaggleDelta = Vector2.zero;
                }
            }

            if (isPlayerStand)
            {
                // For 0.4 s after playerAimingTime, the sway is held at zero and the phase start
                // is set to -1, so the elapsed-time check in the sway update counts from before
                // startup.
                if (Time.time - PVECameraController.Instance.playerAimingTime < 0.4f)
                {
                    
                    totalwaggleDelta = Vector2.zero;
                    lastChangeWaggleDirTime = -1;
                    curWaggleDirection = Vector2.zero;
                }
                else if (_owner._aiAgent._groupId == GROUP_ID.LocalPlayer)
                {
                    if (
                        _owner.AIAgent.StateMech._state == AI_STATE.Std ||
                        _owner.AIAgent.StateMech._state == AI_STATE.Hit)
                    {
                        if (canwaggle)
                        {
                            OnUpdateWeaponWhenPlayerHold();
                        }
                    }


                }
                // While standed, the scope timer stays at 0. Leaving the stand after aiming starts
                // it at closeScopeModifier, and from there it counts down by frame time and clamps
                // at 0.
                isLastIsAiming = true;
                //检查关镜
                closeScopeTimer = 0f;

            }
            else
            {
                if (isLastIsAiming)
                {
                    isLastIsAiming = false;
                    //检查开镜
                    closeScopeTimer = scopeInfo.closeScopeModifier;
                }
            }

            if (closeScopeTimer > 0)
            {
                closeScopeTimer = closeScopeTimer - Time.deltaTime;
                if (closeScopeTimer < 0)
                {
                    closeScopeTimer = 0;
                    
                }
            }
        }


        if (laser != null)
        {
            if (!_owner.IsAlived)
            {
                setLaserRayVisible(false);
            }
            else if (_isReloading)
            {
                if (!laser.IsLineRenderEnable())
                {
                    laser.SetLineRenderEnable(false);
                }
            }
            else
            {
                laser.SetLineRenderEnable(true);
                Vector3 aimPosition = botLaserRayAimPoint;
                // Without a usable aim point the ray follows _port.forward; otherwise it points
                // from _port to the aim point. It ends at the first hit, or 50 units along when
                // nothing is hit.
                Vector3 forward = aimPosition.magnitude <= 0.1 ? _port.forward : aimPosition - _port.position;
                laser.SetPosition(0, _port.position);
                RaycastHit rayCastHit;
                var targetRay = new Ray(_port.position, forward);
                if (Physics.Raycast(targetRay, out rayCastHit))
                {
                    laser.SetPosition(1, rayCastHit.point);
                }
                else
                {
                    laser.SetPosition(1, targetRay.GetPoint(50f));
                }
            }
        }


    }

    protected float closeScopeTimer = 1.0f;

    protected override void OnEquipWeapon()
    {
        base.OnEquipWeapon();
        _isFiring = false;

        setLaserRayVisible(false);

    }

    /// <summary>
    /// For the local player, it also hides the sniper crosshair when both UI managers exist and
    /// plays the close-scope sound when a weapon effect is present.
    /// </summary>
    protected override void OnPutdownWeapon()
    {
        base.OnPutdownWeapon();
        setLaserRayVisible(false);
        _isFiring = false;

        if (_owner != null && _owner._aiAgent.IsLocalPlayer)
        {
            if (PVEUIManager.Instance && PVEUIManager.Instance.crosshairMng)
            {
                
                PVEUIManager.Instance.crosshairMng.HideSniperCrosshair();
            }
            if(_weaponEffect!=null)
            {
                _weaponEffect.PlayOneShot(closeScopeSound, scopeInfo.scopeSoundVolume);
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

    }

    /// <summary>
    /// Only a PlayerAimer feeds its shoot origin and direction into Origin and Direction; with any
    /// other aimer they keep their previous values.
    /// </summary>
    private void UpdateAimPoint()
    {
        if (_aimer is PlayerAimer)//准星跟踪    
        {            
            Vector3 tempaim= Vector3.zero;
            Vector3 temp = Vector3.zero;
            _aimer.GetShootOriginAndDirection(ref tempaim, ref temp);
            this.Origin = tempaim;
            this.Direction = temp;
        }
    }
}
