/*
 * Works out where the app's main Android expansion (OBB) file should be and whether it exists.
 * InitOBBData reads the package name and versionCode from the current activity. It then builds the
 * directory external storage/Android/obb/package and the file path main.versionCode.package.obb
 * into shared static fields. Init must run before CheckObbIsExist, which otherwise sees version 0
 * and returns false. GetMainOBBPathEx calls Init itself before rebuilding the path.
 */
using UnityEngine;
using Ixvovik;

public class VallalorAndroidUtils : MonoBehaviour
{
    #region 안드로이드
    private static string _obbPackage = string.Empty;
    /// <summary>
    /// Set by InitOBBData; 0 means Init has not run yet.
    /// </summary>
    private static int _obbVersion = 0;

    private static string _expansionFilePath = string.Empty;
    /// <summary>
    /// Only reassigned when the expansion directory was found, so otherwise it keeps its previous
    /// value.
    /// </summary>
    private static string _mainObbPath = string.Empty;

    #region ANDROID_API
    /* The documented values for Environment.getExternalStorageState() */
    private static AndroidJavaClass Environment;
    /// <summary>
    /// Compared with getExternalStorageState; any other state makes GetExpansionFilePath return
    /// null.
    /// </summary>
    private const string Environment_MEDIA_MOUNTED = "mounted";

    #endregion

    /*포러지 실제 다운로드 링크*/
    private static string DownLoadURL { get { return Ixvovik.CommonConstants.GameServerUrl + "install/obb/"; } }

    #region API
    public static void Init()
    {
        InitOBBData();
    }

    /// <summary>
    /// OBB펑리 존재하는가?
    /// </summary>
    /// <returns></returns>
    public static bool CheckObbIsExist()
    {
        if (_obbVersion == 0)
        {
            Debug.Log("CheckObbIsExist >> obbVersion is no init");
            return false;
        }

        if (_expansionFilePath == null)
        {
            Debug.Log("CheckObbIsExist >> GetExpansionFilePath error");
            return false;
        }

        if (_mainObbPath == null)
        {
            Debug.Log("CheckObbIsExist >> GetMainOBBPath error");
            return false;
        }

        // The path strings can be valid while the file itself is absent, so existence is checked
        // last.
        if (FileUtil.IsExist(_mainObbPath) == false)
        {
            Debug.Log("CheckObbIsExist >> obb file is no exist");
            return false;
        }

        return true;
    }

    #endregion




    #region Main
    private static string GetExpansionFilePath()
    {
        AndroidJavaClass environment = new AndroidJavaClass("android.os.Environment");
        if (environment.CallStatic<string>("getExternalStorageState") != Environment_MEDIA_MOUNTED)
        {
            Debug.Log("Environment_MEDIA_MOUNTED error");
            return null;
        }

        using (var extStorageDirectory = environment.CallStatic<AndroidJavaObject>("getExternalStorageDirectory"))
        {
            string parth = extStorageDirectory.Call<string>("getPath");
            // With storage at /storage/emulated/0 and package com.example.app, this gives
            // /storage/emulated/0/Android/obb/com.example.app.
            string expathFile = string.Format("{0}/{1}/{2}", parth, "Android/obb", _obbPackage );
            return expathFile;
        }
    }

    /// <summary>
    /// 무탬 경로 펑리
    /// </summary>
    public static string GetMainOBBPathEx()
    {
        // Re-reads the package data on every call, so the shared fields are refreshed as a side
        // effect.
        Init();
        var expansionFilePath = GetExpansionFilePath();
        return GetMainOBBPath(expansionFilePath);
    }

    private static string GetMainOBBPath(string expansionFilePath)
    {
        if (expansionFilePath == null)
        {
            return null;
        }
        // Version 12 and package com.example.app give directory/main.12.com.example.app.obb.
        string mainOBBPath = string.Format("{0}/main.{1}.{2}.obb", expansionFilePath, _obbVersion, _obbPackage);
        return mainOBBPath;
    }

    private static string GatMainOBBFileName()
    {
        // Matches the last segment of GetMainOBBPath, without the directory.
        return string.Format("main.{0}.{1}.obb", _obbVersion, _obbPackage);
    }

    private static void InitOBBData()
    {
       AndroidJavaClass javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
       if (javaClass != null)
       {
           AndroidJavaObject activity = javaClass.GetStatic<AndroidJavaObject>("currentActivity");
           _obbPackage = activity.Call<string>("getPackageName");
           
           // getPackageInfo with flags 0 returns the basic PackageInfo, whose versionCode field is
           // read next.
           AndroidJavaObject packageManagerObject = activity.Call<AndroidJavaObject>("getPackageManager")
               .Call<AndroidJavaObject>("getPackageInfo", _obbPackage, 0);
           
           _obbVersion = packageManagerObject.Get<int>("versionCode");
           // Must follow the assignment of _obbPackage, because the directory path ends with the
           // package name.
           _expansionFilePath = GetExpansionFilePath();
           if (_expansionFilePath != null)
           {
               _mainObbPath = GetMainOBBPath(_expansionFilePath);
           }
       }
       else
       {
           Debug.Log("GetOBBData error");
       }
    }
    #endregion

    #endregion
}
