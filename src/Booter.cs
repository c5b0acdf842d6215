/*
 * Boot component that prepares the device and then loads UIScene, and that also hosts static
 * feature-unlock checks and Android helpers. Awake keeps the screen on, plays the intro movie on
 * first launch, computes the screen scale, keeps this object alive across scene loads and resets
 * the progress bar. Start makes sure external-storage write permission is held before
 * CheckAndLoadLevel starts the async load coroutine, which drives the progress bar. Each unlock
 * property asks StageManager whether a stage id has been won, and all but IsMailItemUnlocked can
 * also be forced open by _needLevelUnlock.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Ixvovik;
using System;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;

public class Booter : MonoBehaviour
{
    public static bool _isSign = false;
    string expPath;
    string logText;
    bool alreadyLogged = false;
    bool downloadStarted = false;
    /// <summary>
    /// Optional: every use is null-checked, so booting works without a bar assigned.
    /// </summary>
    public ProgressBar loadingSceneProgress;
    /// <summary>
    /// Scene load started by loadLevel, polled once per frame until isDone.
    /// </summary>
    AsyncOperation async;
    
    /// <summary>
    /// Filled by Calc during Awake. Calc puts the longer screen side in width and the shorter in
    /// height, so the values do not depend on orientation.
    /// </summary>
    public static float _screenWidth;
    public static float _screenHeight;
    public static float _standHW;
    public static float _currHW;
    public static float _defaultScale;

    /// <summary>
    /// 是否强制使用_tgt.ttf
    /// </summary>
    public static bool _forceTT = false;

    /// <summary>
    /// 可以打开权限管理界面
    /// <summary>
    public GameObject _permissionPopView = null;

    /// <summary>
    /// Global override. When true, every unlock property except IsMailItemUnlocked, and
    /// IsItemConfigUnlocked for its four gated ids, reports unlocked whatever the stage progress.
    /// CanShowItem does not read it.
    /// </summary>
    public static bool _needLevelUnlock = false;

    /// <summary>
    /// Scene that loadLevel loads asynchronously.
    /// </summary>
    string nextScene = "UIScene";

    /// <summary>
    /// Reading has no side effect, but every set broadcasts UI_Show_nav_arrow with the negated
    /// value (setting true sends false), even when the flag does not change.
    /// </summary>
    public static bool _isUnderMask
    {
        get
        {
            return _underMask;
        }
        set
        {
            _underMask = value;
            EventDispatcher.SendEvent(UIEventKeyDef.UI_Show_nav_arrow, !value);
        }
    }

    /// <summary>
    /// 是否解锁生存模式
    /// </summary>
    public static bool IsSurvivalUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(11080) || _needLevelUnlock;
        }
    }

    /// <summary>
    /// 是否解锁多人生存模式
    /// </summary>
    public static bool IsPVPUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(21030) || _needLevelUnlock;
        }
    }


    /// <summary>
    /// 是否解锁多人生存模式
    /// </summary>
    public static bool IsCoopUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(31050) || _needLevelUnlock;
        }
    }



    /// <summary>
    /// 是否解锁商店
    /// </summary>
    public static bool IsStoreUnlocked
    {
        get
        {
            // Several features share a stage id: store, weapon switching, Lans upgrade, gun
            // upgrade, gun selling and item selling all open together once 11020 is won.
            return StageManager.Instance.IsStageLevelWin(11020) || _needLevelUnlock;
        }
    }

    /// <summary>
    /// 是否解锁任务
    /// </summary>
    public static bool IsMissionUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(11010) || _needLevelUnlock;
        }
    }

    /// <summary>
    /// 是否解锁一键换枪
    /// </summary>
    public static bool IsSwitchWeaponUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(11020) || _needLevelUnlock;
        }
    }

    /// <summary>
    /// 是否解锁替换主武器
    /// </summary>
    public static bool IsMainWeaponReplaceUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(11040) || _needLevelUnlock;
        }
    }

    /// <summary>
    /// 是否解锁副武器
    /// </summary>
    public static bool IsSecondWeaponUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(11040) || _needLevelUnlock;
        }
    }

    /// <summary>
    /// 是否解锁兰斯的枪
    /// </summary>
    public static bool IsLansWeaponUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(11040) || _needLevelUnlock;
        }
    }

    /// <summary>
    /// 是否解锁兰斯强化
    /// </summary>
    public static bool IsLansUpgradeUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(11020) || _needLevelUnlock;
        }
    }

    /// <summary>
    /// 是否解锁兰斯护甲
    /// </summary>
    public static bool IsLansArmorUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(11030) || _needLevelUnlock;
        }
    }

    /// <summary>
    /// 是否解玛西护甲
    /// </summary>
    public static bool IsMCArmorUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(11030) || _needLevelUnlock;
        }
    }


    /// <summary>
    /// 是否解锁兰斯不开火
    /// </summary>
    public static bool IsLansUnfireUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(11040) || _needLevelUnlock;
        }
    }

    /// <summary>
    /// 是否解锁枪械强化功能
    /// </summary>
    public static bool IsGunUpgradeUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(11020) || _needLevelUnlock;
        }
    }

    /// <summary>
    /// 是否解锁枪械套装强化功能
    /// </summary>
    public static bool IsGunSetUpgradeUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(11040) || _needLevelUnlock;
        }
    }

    /// <summary>
    /// 是否解锁玛西强化功能
    /// </summary>
    public static bool IsPlayerUpgradeUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(11010) || _needLevelUnlock;
        }
    }

    /// <summary>
    /// 是否解锁枪会购买功能
    /// </summary>
    public static bool IsGunSellUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(11020) || _needLevelUnlock;
        }
    }

    /// <summary>
    /// 是否解锁枪配置功能
    /// </summary>
    public static bool IsGunConfigUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(11040) || _needLevelUnlock;
        }
    }

    /// <summary>
    /// 是否解锁道具购买功能
    /// </summary>
    public static bool IsItemSellUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(11020) || _needLevelUnlock;
        }
    }

    /// <summary>
    /// 是否解锁队伍界面
    /// </summary>
    public static bool TeamPageUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(11040) || _needLevelUnlock;
        }
    }

    /// <summary>
    /// 是否解锁邮件道具
    /// </summary>
    public static bool IsMailItemUnlocked
    {
        get
        {
            // Unlike the other unlock checks, this one cannot be forced open by _needLevelUnlock.
            return StageManager.Instance.IsStageLevelWin(11050);
        }
    }

    /// <summary>
    /// Returns a display label for the four gated item ids, and "1-1" for any other id.
    /// </summary>
    public static string GetItemUnlockLv(int gid)
    {
        if (gid == 50002)
        {
            return "1-3";
        }
        else if (gid == 50003)
        {
            return "1-7";
        }
        else if (gid == 50004)
        {
            return "1-6";
        }
        else if (gid == 50005)
        {
            return "1-5";
        }

        return "1-1";
    }

    //道具是否解锁
    public static bool IsItemConfigUnlocked(int gid)
    {
        // Ids other than the four listed fall through and count as unlocked.
        bool res = true;
        if (gid == 50002)
        {
            return StageManager.Instance.IsStageLevelWin(11030) || _needLevelUnlock;
        }
        else if (gid == 50003)
        {
            return StageManager.Instance.IsStageLevelWin(11070) || _needLevelUnlock;
        }
        else if (gid == 50004)
        {
            return StageManager.Instance.IsStageLevelWin(11060) || _needLevelUnlock;
        }
        else if (gid == 50005)
        {
            return StageManager.Instance.IsStageLevelWin(11050) || _needLevelUnlock;
        }

        return res;
    }

    public static bool IsHighlightLv(int id)
    {
        return false;
    }

    /// <summary>
    /// 是否可以展示
    /// </summary>
    public static bool CanShowItem(int gid)
    {
        // Only the first unwon milestone applies. Before 11030 is won, only 50002 shows. Once
        // 11030 is won but not 11050, 50003 and 50004 stay hidden. Once 11050 is won but not
        // 11060, only 50003 is hidden. Other ids such as 50005 show as soon as 11030 is won.
        if (!StageManager.Instance.IsStageLevelWin(11030))
        {
            if (gid != 50002) return false;
        }
        else if (!StageManager.Instance.IsStageLevelWin(11050))
        {
            if (gid == 50003 || gid == 50004) return false;
        }
        else if (!StageManager.Instance.IsStageLevelWin(11060))
        {
            if (gid == 50003) return false;
        }

        return true;
    }

    public static void OnLockClick(string key)
    {
        // Keys not listed below keep the default label "1-1".
        string info = "1-1";
        if (key == "lansUpgrade") info = "1-3";
        else if (key == "swapWeapon") info = "1-2";
        else if (key == "mainWeaponReplace") info = "1-4";
        else if (key == "secondWeapon") info = "1-4";
        else if (key == "gunUpgrade") info = "1-2";
        else if (key == "lansArmor") info = "1-1";
        else if (key == "itemSell") info = "1-2";
        else if (key == "gunSell") info = "1-2";
        else if (key == "gunSetUpgrade") info = "1-4";
        else if (key == "store") info = "1-2";
        else if (key == "mission") info = "1-1";
        else if (key == "PlayerUpgrade") info = "1-2";
        else if (key == "TeamPage") info = "1-4";
    }

    void Awake()
    {
        // Stops the device from dimming or sleeping for the rest of the session.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        ShowCGMovie();
        // Computes the static screen values here so they are set before this object's Start runs.
        Calc();
        // Keeps this object, and so the loading coroutine it runs, alive after UIScene replaces
        // the boot scene, so the final SetProgress(1) still happens.
        DontDestroyOnLoad(gameObject);

        if (this.loadingSceneProgress != null)
        {
            // Starts the bar at zero with animation turned off before any load progress arrives.
            loadingSceneProgress.SetInitProgress(0f);
            loadingSceneProgress.IsNeedAnimation = false;
            loadingSceneProgress.Full = () =>
            {
                log("Async loading UIScene DONE!");
            };
        }
    }

    static bool _underMask = false;



    void log(string t) { }

    /// <summary>
    /// Coroutine that mirrors the async scene load on the bar, yielding one frame per update.
    /// </summary>
    protected IEnumerator loadLevel()
    {
        async = Application.LoadLevelAsync(nextScene);

        while (!async.isDone)
        {
            log("load scene progress: " + async.progress);
            if (this.loadingSceneProgress != null)
            {
                // Unity reports load progress only up to 0.9 before activation, so dividing by 0.9
                // stretches that to a full bar; for example, progress 0.45 shows as 0.5.
                loadingSceneProgress.SetProgress(async.progress / 0.9f);
            }
            yield return null;
        }

        if (this.loadingSceneProgress != null)
        {
            // Once isDone is true, the bar is set to exactly 1, because the last value seen in the
            // loop may be below it.
            loadingSceneProgress.SetProgress(1);
        }
    }


    #region obb
    /// <summary>
    /// Starts the load only when CommonConstants.AndroidOBBSupport() returns false. When it returns
    /// true, this method does nothing and no scene load begins here.
    /// </summary>
    void CheckAndLoadLevel()
    {
        if (!CommonConstants.AndroidOBBSupport())
        {
            StartCoroutine(loadLevel());
            return;
        }
    }


    /// <summary>
    /// Both paths reach CheckAndLoadLevel only while write permission is held. If the request is
    /// refused, no load starts here and _permissionPopView is shown instead, when it is assigned.
    /// </summary>
    void Start()
    {
        if (PermissionEvents.hasSelfPermissions("android.permission.WRITE_EXTERNAL_STORAGE"))
        {
            FileUtil.IsExist(VallalorAndroidUtils.GetMainOBBPathEx());
            CheckAndLoadLevel();
        }
        else
        {
            // The callback runs after the user answers the request, so the load may start later
            // than Start itself.
            PermissionEvents.requestPermissions("android.permission.WRITE_EXTERNAL_STORAGE",
                                     (System.Boolean isSuccess) =>
                                     {
                                         if (isSuccess)
                                         {
                                             FileUtil.IsExist(VallalorAndroidUtils.GetMainOBBPathEx());

                                             CheckAndLoadLevel();

                                         }
                                         else
                                         {
                                             if (null != _permissionPopView)
                                             {
                                                 _permissionPopView.SetActive(true);
                                             }
                                         }
                                     });
        }
    }

    static void AttributionCallback(string data)
    {
        Debug.Log("Attribution Data " + data);
    }

    #endregion

    #region OnQuit
    public void OnQuitApp()
    {
        Application.Quit();
    }
#endregion
    /// <summary>
    /// Compares the short-to-long side ratio with the 1:1.775 reference (about 0.5634). Within ±5%
    /// the scale stays 1; outside that it is the ratio times 0.9. For example, 1920x1080 gives
    /// 0.5625/0.5634 ≈ 0.998, so 1; 2400x1080 gives 0.45/0.5634 ≈ 0.799, so about 0.719; 1024x768
    /// gives 0.75/0.5634 ≈ 1.331, so about 1.198.
    /// </summary>
    void Calc()
    {
        _screenWidth = Mathf.Max(Screen.width, Screen.height);
        _screenHeight = Mathf.Min(Screen.width, Screen.height);

        _standHW = 1 / 1.775f;
        _currHW = _screenHeight / _screenWidth;

        if (_currHW / _standHW > 1.05f || _currHW / _standHW < 0.95f)
        {
            _defaultScale = (_currHW / _standHW) * 0.9f;
        }
        else
        {
            _defaultScale = 1;
        }
    }

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a missing key, so the movie plays until the flag has been
    /// saved as 1, which happens right after the first play. CancelOnInput lets a touch skip it.
    /// </summary>
    void ShowCGMovie()
    {
        if (PlayerPrefs.GetInt(LocalDataKey.EnterCgMoviePlay) != 1)
        {

            Handheld.PlayFullScreenMovie("gameStart.mp4", Color.black,
                FullScreenMovieControlMode.CancelOnInput,
                FullScreenMovieScalingMode.AspectFill);
            PlayerPrefs.SetInt(LocalDataKey.EnterCgMoviePlay, 1);
        }
    }

    static string obb_package;
    static int obb_version;
    /// <summary>
    /// Asks Android's package manager for this app's versionCode through the Java bridge. It
    /// queries again on each call and stores the package name and code in the static obb fields as
    /// it goes.
    /// </summary>
    public static int GetVesion()
    {
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            obb_package = activity.Call<string>("getPackageName");
            AndroidJavaObject PackageInfo = activity.Call<AndroidJavaObject>("getPackageManager")
                                                     .Call<AndroidJavaObject>("getPackageInfo", obb_package, 0);
            obb_version = PackageInfo.Get<int>("versionCode");
        }

        return obb_version;
    }

    /// <summary>
    /// Launches another installed app by package name. getLaunchIntentForPackage returns null when
    /// the package is missing or has no launcher entry, and then nothing happens. The using blocks
    /// release each Java object reference.
    /// </summary>
    public static void openPackage(string pkgName)
    {
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
        using (AndroidJavaObject packageManger = activity.Call<AndroidJavaObject>("getPackageManager"))
        using (AndroidJavaObject launchIntent = packageManger.Call<AndroidJavaObject>("getLaunchIntentForPackage", pkgName))
        {
            if (launchIntent != null)
            {
                activity.Call("startActivity", launchIntent);
            }
        }
    }

    /// <summary>
    /// Same launch as above, but the callback runs only after startActivity has been called, never
    /// when there is no launch intent.
    /// </summary>
    public static void openPackage(string pkgName, Action callback)
    {
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
        using (AndroidJavaObject packageManger = activity.Call<AndroidJavaObject>("getPackageManager"))
        using (AndroidJavaObject launchIntent = packageManger.Call<AndroidJavaObject>("getLaunchIntentForPackage", pkgName))
        {
            if (launchIntent != null)
            {
                activity.Call("startActivity", launchIntent);
                callback();
            }
        }
    }

    void Permisson()
    {
    }
}
