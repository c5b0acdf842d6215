/*
 * Handles hold-breath while the fire control is held. Start subscribes to BattleControl's fire
 * events: press down and release both end any hold-breath and re-arm IsFirstUse, and the first
 * pressing callback after that starts a hold-breath through UseHeart unless bt is active or
 * HeartChanged is in cooldown. Holding breath saves the camera field of view, sets timeScale to
 * 0.1 and lets Update narrow the view; EndHoldBreath restores both, leaving timeScale alone while
 * bt is active.
 */
using BehaviorDesigner.Runtime.Tasks.Unity.UnityAnimator;
using Ixvovik;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 管理攻速，屏息等
/// </summary>
public class HeartCD : MonoBehaviour
{
        
    private static HeartCD _instance;

    public static HeartCD Instance
    {
        get {
            return _instance;
        }
    }

    public bool isInHeartCd;
    private float UseCDTime;
    private float cdTime;
    private bool isbx;

    public bool Isbx
    {
        get { return isbx;}
    }

    private bool isbxcd;
    private float FovTimer;
    public float fieldOfView;
    private float Speed = 0.03f;
    /// <summary>
    /// IsFirstUse re-arms on every press or release; isFirstUse below only guards the one-time
    /// weapon data read in UseHeart.
    /// </summary>
    private bool IsFirstUse = true;
    private float FovCtiem = 0.3f;
    private float cd_re;
    private float last_re;
    private bool isFirstUse = true;

    void Awake()
    {
        _instance = this;
    }

    void Start () {
        BattleControl.Instance.OnPressingFire += Breath;
        BattleControl.Instance.OnPressFireDown += OnStartPressFire;
        BattleControl.Instance.OnPressFIreUp += OnReleaseBreath;
    }

    void OnStartPressFire()
    {
        IsFirstUse = true;
        EndHoldBreath();
        PVEUIManager.Instance.control.Ispress = true;
    }
    void OnReleaseBreath()
    {
        IsFirstUse = true;
        EndHoldBreath();
        PVEUIManager.Instance.control.Ispress = false;
    }

    void Breath(float value)
    {
       
        if (!BtManager.Instance.isInBt)
        {
            isbx = true;
            if (IsFirstUse)
            {
                if (!HeartChanged.Instance.isInCD)
                {
                    UseHeart();
                }

                IsFirstUse = false;
            }
        }
        
    }

    private void Update()
    {
        if (Isbx)
        {
            // Narrows the view by 0.006 per frame until FovTimer reaches 0.3 s; Time.deltaTime is
            // scaled, so at timeScale 0.1 this lasts about 3 real seconds.
            if (FovTimer < FovCtiem)
            {
                PVECameraController.Instance.Core.fieldOfView -= (Speed/5);
                FovTimer += Time.deltaTime;
            }
        }
    }

    public void UseHeart()
    {
        if (isFirstUse)
        {
            var wp = UserRoleManager.Instance.userRoleInfo.GetPrimaryWeapon();
            cd_re = wp.weaponInfo.breath_cd;
            last_re = wp.weaponInfo.breath_time;
            isFirstUse = false;
        }
        // Saved before narrowing so EndHoldBreath can restore it.
        fieldOfView = PVECameraController.Instance.Core.fieldOfView;
        StartHoldBreath();
        FovTimer = 0.0f;
        HeartBeatingManager.Instance.PlayerHoldBreath();
        SDK.SniperSDKMgr.GetInstance().MyGASDK.HoldBreathCount++;
        isbx = true;
    }

    void StartHoldBreath()
    {
        isInHeartCd = true;
        Time.timeScale = 0.1f;
        PVEUIManager.Instance.ShowBx();
    }

    public void EndHoldBreath()
    {
        if (Isbx)
        {
          
            TaskManager.Instance.OnHoldBreath(null);
           
            isInHeartCd = false;
            UseCDTime = 0;
            if (!BtManager.Instance.isInBt)
            {
                Time.timeScale = 1f;
            }
            isbxcd = true;

            isbx = false;
            HeartBeatingManager.Instance.PlayerHoldBreathEnd();
            PVECameraController.Instance.Core.fieldOfView = fieldOfView;
            PVEUIManager.Instance.QuitBx();
        }
        
    }
  
    /// <summary>
    /// Same as EndHoldBreath except that the field of view stays narrowed and PlayerHoldBreathEnd
    /// is not called.
    /// </summary>
    public void InterraptHoldBreath()
    {
        if (Isbx)
        {
            TaskManager.Instance.OnHoldBreath(null);

            isInHeartCd = false;
            UseCDTime = 0;
            if (!BtManager.Instance.isInBt)
            {
                Time.timeScale = 1f;
            }
            isbxcd = true;

            isbx = false;
            PVEUIManager.Instance.QuitBx();
        }

    }

    void OnApplicationFocus()
    {
        if (Isbx)
        {
            BattleControl.Instance.StartFire();
        }
    }
}
