/*
 * Sits on the game root and manages the signed-in user's data. InitAllUserData starts the caches
 * in order, ClearUserData resets them, and OnApplicationPause credits action points for time spent
 * in the background. When the app resumes, one point is added for each full interval of
 * _epChangeTime minutes, up to the role's maximum. The new total is then sent to the server.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Ixvovik;
using LitJson;
using FrameWork.Commercialization;

public class UserDataManager : MonoBehaviour {

    int _epChangeTime = 6;//每6分钟恢复一点行动力
    /// <summary>
    /// DateTime.MinValue means no background entry is pending.
    /// </summary>
    DateTime _lastEnterBgTime = DateTime.MinValue;
    /// <summary>
    /// Resolves through GameRoot rather than a static field, so it returns null while no GameRoot
    /// exists.
    /// </summary>
    public static UserDataManager Instance
    {
        get
        {
            if (GameRoot.Instance != null)
            {
                return GameRoot.Instance.userDataManager;
            }
            return null;
        }
    }

    public bool isInit;

    public bool Init()
    {
        return true;
    }

    /// <summary>
    /// Props, weapons, decorations and skills are prepared first. Everything else is started inside
    /// the callback of InitUserRoleData. The caller's callback is passed to InitEp from inside the
    /// completion callback of InitVip, so it is tied to the end of that chain, not to the return of
    /// this method.
    /// </summary>
    public void InitAllUserData(JsonData data,Action callback = null)
    {
        StorageManager.Instance.InitPropsCache();
        StorageManager.Instance.InitWeaponData();
        StorageManager.Instance.InitDecorationDB();
        StorageManager.Instance.InitSkillData();
        UserRoleManager.Instance.InitUserRoleData(() =>
        {
            UserRoleManager.Instance.InitPlayerModuleStatus();
            StorageManager.Instance.InitFragmentData();
            StorageManager.Instance.InitConsumableData();
            StageManager.Instance.InitStageResultData();
            StageManager.Instance.InitGveStageResultData();
            GlobalMiscData.Instance.Init();
            PushgitManager.Instance.Refash();

            // ------ vip体系
            VipController.Instance.InitVip(() =>
            {
                UserRoleManager.Instance.InitEp(callback);
            });
            TimeManager.Instance.InitTime();
            WeaponPartUpgradeManager.Instance.InitUpgradeTime();

            AdvertisingManager.Instance.InitInsertInvalidate();
            StoreManager.Instance.RecoveryPurchese();
        });
        // Set as soon as InitUserRoleData returns, which can be before its callback has run.
        isInit = true;
    }

    public void ClearUserData()
    {
        // Cleared first, so isInit already reads false while the managers are being reset.
        isInit = false;
        StorageManager.Instance.Clear();
        StageManager.Instance.Clear();
        UserRoleManager.Instance.Clear();
        HttpManager.Instance.ClearCookie();
		DataStore.Instance.Reset ();
    }

    /// <summary>
    /// Unity calls this with true on entering the background and false on resuming. Only the resume
    /// branch changes action points.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        if(paused)
        {
            _lastEnterBgTime = System.DateTime.Now;

            Debug.Log(string.Format("UserDataManager OnApplicationPause {0} time={1}", paused, _lastEnterBgTime));
        }
        else
        {
            Debug.Log(string.Format("UserDataManager OnApplicationPause {0} time={1}", paused, _lastEnterBgTime));
            if (_lastEnterBgTime == DateTime.MinValue)
            {
                return;
            }

            // If no role is loaded, no points are given and the pause time is discarded below.
            if (UserRoleManager.Instance.userRoleInfo != null)
            {
                //恢复体力
                TimeSpan sp = System.DateTime.Now - _lastEnterBgTime;
                // Whole minutes only. For example, 20 minutes gives 20 / 6 = 3 points, and 5
                // minutes gives 0. A clock moved backwards produces a negative count.
                int m = (int)sp.TotalMinutes;
                int aa = m / _epChangeTime;
                UserRoleInfo userInfo = UserRoleManager.Instance.userRoleInfo;
                // Returning here skips the reset below. The stored pause time is kept, so the next
                // resume measures from the original pause.
                if (aa < 1)
                {
                    return;
                }
                // Points are only added while below the maximum, and the total is capped. For
                // example, ep 95 with max 100 and 3 points gives 98, while 7 points gives 102,
                // capped to 100.
                if (userInfo.srvData.ep < userInfo.GetMaxEp())
                {
                    userInfo.srvData.ep += aa;
                    if (userInfo.srvData.ep > userInfo.GetMaxEp())
                    {
                        userInfo.srvData.ep = userInfo.GetMaxEp();
                    }
                    // Sends the new absolute total as "num" with the player id as "pid". The
                    // success callback does nothing.
                    Dictionary<string, string> t_params = new Dictionary<string, string>();
                    t_params.Add("num", userInfo.srvData.ep.ToString());
                    t_params.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
                    AddAndSubEpService.Instance.AddAndSubEp(t_params, (JsonData succ) =>
                    {
                    });
                }
            }
            // Reached after points were credited, or when they were skipped because ep was already
            // at the maximum or no role was loaded. The next pause starts a fresh interval.
            _lastEnterBgTime = DateTime.MinValue;
        }    
    }
}
