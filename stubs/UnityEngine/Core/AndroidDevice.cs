// Stand-in for UnityEngine.AndroidJavaObject / AndroidJavaClass (Unity engine, not available here): the phone's Java side as one table of plain answers.
using System;
using System.Collections.Generic;
using System.IO;
using UnityStandIn;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;
        internal readonly string value;   // a java.io.File's path

        /// <summary>
        /// The arguments are ignored and no Java object is made, whereas Unity constructs the Java
        /// object with them.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        internal AndroidJavaObject(string className, string value, bool device) { this.className = className; this.value = value; }

        public void Call(string methodName, params object[] args) { AndroidDevice.Answer(this, methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return AndroidDevice.As<T>(AndroidDevice.Answer(this, methodName, args)); }
        public T CallStatic<T>(string methodName, params object[] args) { return AndroidDevice.As<T>(AndroidDevice.Answer(this, methodName, args)); }
        public T Get<T>(string fieldName) { return AndroidDevice.As<T>(AndroidDevice.Answer(this, fieldName, null)); }
        public T GetStatic<T>(string fieldName) { return AndroidDevice.As<T>(AndroidDevice.Answer(this, fieldName, null)); }
        /// <summary>
        /// Dispose releases nothing here, whereas Unity frees the Java reference.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    internal static class AndroidDevice
    {
        internal const string PackageName = "com.game.local";
        internal const int VersionCode = 1;
        internal const string VersionName = "1.0.0";

        static AndroidJavaObject Obj(string cls, string value = null) { return new AndroidJavaObject(cls, value, true); }
        static string ExternalStorage { get { return Path.GetDirectoryName(Application.persistentDataPath); } }
        // The user's answer to the storage permission: the setting ANDROID_STORAGE_PERMISSION=refused refuses it, else granted.
        static bool PermissionGranted { get { return Environment.GetEnvironmentVariable("ANDROID_STORAGE_PERMISSION") != "refused"; } }

        // "class member" -> answer; args are the Java call's arguments
        static readonly Dictionary<string, Func<AndroidJavaObject, object[], object>> table = new Dictionary<string, Func<AndroidJavaObject, object[], object>>
        {
            ["com.unity3d.player.UnityPlayer currentActivity"] = (o, a) => Obj("android.app.Activity"),
            ["android.app.Activity getPackageName"] = (o, a) => PackageName,
            ["android.app.Activity getPackageManager"] = (o, a) => Obj("android.content.pm.PackageManager"),
            ["android.app.Activity startActivity"] = (o, a) => { Debug.Log("[Android] startActivity"); return null; },
            ["android.app.Activity ShootVibrate"] = (o, a) => null,
            ["android.app.Activity GetFreeDiskSpace"] = (o, a) => new DriveInfo(Application.persistentDataPath).AvailableFreeSpace,
            ["android.content.pm.PackageManager getPackageInfo"] = (o, a) => Obj("android.content.pm.PackageInfo"),
            ["android.content.pm.PackageManager getLaunchIntentForPackage"] = (o, a) => null,   // no other app installed
            ["android.content.pm.PackageInfo versionCode"] = (o, a) => VersionCode,
            ["android.content.pm.PackageInfo versionName"] = (o, a) => VersionName,
            ["android.os.Environment getExternalStorageState"] = (o, a) => "mounted",
            ["android.os.Environment getExternalStorageDirectory"] = (o, a) => Obj("java.io.File", ExternalStorage),
            ["java.io.File getPath"] = (o, a) => o.value,
            ["java.io.File getAbsolutePath"] = (o, a) => o.value,
            ["com.hero.tea.unitypermissionlib.UnityPermissionUtils hasSelfPermissions"] = (o, a) => PermissionGranted,
            ["com.hero.tea.unitypermissionlib.UnityPermissionUtils requestPermissions"] = (o, a) =>
            {
                // the plug-in asks the user and answers later through UnitySendMessage(..., "OnAndroidEvents", "true"/"false")
                string answer = PermissionGranted ? "true" : "false";
                // Every root object gets the answer on the next frame, whereas UnitySendMessage
                // reaches one object by name.
                Engine.nextFrame.Add(() => { foreach (var r in Engine.Roots) r.BroadcastMessage("OnAndroidEvents", answer, SendMessageOptions.DontRequireReceiver); });
                return true;
            },
        };

        internal static object Answer(AndroidJavaObject o, string member, object[] args)
        {
            if (table.TryGetValue(o.className + " " + member, out var f)) return f(o, args ?? new object[0]);
            // A member with no row is logged and gives null or the default of T, where Unity
            // throws an AndroidJavaException.
            Debug.Log("[Android] no answer for " + o.className + "." + member);
            return null;
        }

        internal static T As<T>(object v)
        {
            if (v == null) return default(T);
            if (v is T t) return t;
            return (T)Convert.ChangeType(v, typeof(T));
        }
    }
}
