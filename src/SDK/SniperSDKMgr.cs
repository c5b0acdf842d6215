/*
 * SniperSDKMgr is a lazily created singleton that owns one wrapper per outside service. InitALLSDK
 * readies billing and preloads a rewarded video. SDKCallbacks queues the answers the wrappers hand
 * it and runs them from Update on a persistent GameObject, so game code receives them on the main
 * loop one frame later. InitIsNewVersion reads the Android versionCode and compares it with the
 * one PlayerPrefs remembers.
 */
using System;
using System.Collections.Generic;
using SdkStandIn;
using UnityEngine;

namespace SDK
{
    /// <summary>The game's one entry to the outside services (billing, sign-in and cloud save, ads, push, analytics, share).</summary>
    public class SniperSDKMgr
    {
        /// <summary>
        /// Created on the first GetInstance call without any locking, so call GetInstance from one
        /// thread.
        /// </summary>
        private static SniperSDKMgr instance;

        public GAManager gaManager = new GAManager();
        public AdjustManager adjustManager = new AdjustManager();
        public GoogleBillingSDK MyGoogleBillingSDK = new GoogleBillingSDK();
        public AdmobSDK MyAdmobSDK = new AdmobSDK();
        public OneSignalSDK MyOneSignalSDK = new OneSignalSDK();
        public GASDK MyGASDK = new GASDK();
        public FBSDK MyFBSDK = new FBSDK();

        public static SniperSDKMgr GetInstance()
        {
            if (instance == null)
            {
                instance = new SniperSDKMgr();
            }
            return instance;
        }

        public bool IsLogin { get { return PlayGames.SignedIn; } }

        /// <summary>
        /// Stays false until InitIsNewVersion has run.
        /// </summary>
        public bool IsNewAppVersion { get; private set; }

        public void InitALLSDK()
        {
            MyGoogleBillingSDK.InitializeSDK();
            MyAdmobSDK.loadADRewardVideo();
            Debug.Log("SDK: all services initialised");
        }

        /// <summary>Compares the installed app's versionCode with the one seen last time and remembers it.</summary>
        public void InitIsNewVersion()
        {
            // Reaches the current activity's package manager through Android JNI classes, so this
            // method is for Android builds.
            AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            int version = activity.Call<AndroidJavaObject>("getPackageManager")
                .Call<AndroidJavaObject>("getPackageInfo", activity.Call<string>("getPackageName"), 0).Get<int>("versionCode");
            // A missing key reads as -1, so a fresh install reports true. When the stored code is
            // 12 and the installed one is 13, it reports true; on a later launch at 13, it reports
            // false.
            IsNewAppVersion = PlayerPrefs.GetInt("SDK_AppVersionCode", -1) != version;
            // The new code is stored immediately, so a second call in the same run reports false;
            // read IsNewAppVersion instead of calling this again.
            PlayerPrefs.SetInt("SDK_AppVersionCode", version);
        }
    }

    /// <summary>Delivers the services' answers on the next frame, as the device's SDK callbacks arrive.</summary>
    public class SDKCallbacks : MonoBehaviour
    {
        private static SDKCallbacks runner;
        private readonly Queue<Action> pending = new Queue<Action>();

        public static void Later(Action action)
        {
            // The runner is made on the first call. This creates a GameObject, so the first call
            // must come from Unity's main thread.
            if (runner == null)
            {
                GameObject go = new GameObject("SDKCallbacks");
                // Keeps the runner across scene loads, so queued answers are not dropped.
                DontDestroyOnLoad(go);
                runner = go.AddComponent<SDKCallbacks>();
            }
            runner.pending.Enqueue(action);
        }

        void Update()
        {
            // Only the actions queued before this frame's loop run now; any an action queues run
            // next frame. If an action throws, the rest stay queued for the next Update.
            for (int n = pending.Count; n > 0; n--)
            {
                pending.Dequeue()();
            }
        }
    }

    public class OneSignalSDK
    {
        public void PostNotification(string lan, string text, long delaySeconds)
        {
            OneSignal.PostNotification(lan, text, delaySeconds);
            Debug.Log("SDK: push in " + delaySeconds + "s: " + text);
        }
    }

    public class GASDK
    {
        public int HoldBreathCount;
    }

    public class FBSDK
    {
        public void Share(string url)
        {
            Facebook.Share(url);
            Debug.Log("SDK: share " + url);
        }
    }
}
