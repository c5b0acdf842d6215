/*
 * Overrides the SDK vibration hook on Android: it gets Unity's current activity through JNI and
 * calls that activity's Java ShootVibrate method.
 */
using UnityEngine;
using SDK;

public class CommonAndroidClass : CommonClassBase
{
    public override void ShootVibrate()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("ShootVibrate");
            }
        }
    }
}
