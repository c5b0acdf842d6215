/*
 * Bridges Unity to a Java permission helper. Awake loads the Java class, and the static methods
 * query or request a permission through it. A request's result arrives later as a string message
 * to OnAndroidEvents, which fires the stored callback once. Only one pending callback is kept, so
 * a new request drops any earlier one.
 */
using System;
using UnityEngine;

public class PermissionEvents : MonoBehaviour
{
    static AndroidJavaClass _class = null;
    static Action<bool> _callback;

    void Awake()
    {
        _class = new AndroidJavaClass("com.hero.tea.unitypermissionlib.UnityPermissionUtils");
        if (_class == null)
        {
            Debug.Log("Get UnityPermissionUtils fail");
        }
    }

    //
    // --- Interface with Android Java ---
    //
    
    public static bool hasSelfPermissions(string permission)
    {
        if (_class != null)
        {
            var b = _class.CallStatic<Boolean>("hasSelfPermissions", permission);
            return b;
        }
        return false;
    }
    

    public static void requestPermissions(string permission, Action<bool> callback)
    {
        var bret = false;
        _callback = null;

        if (_class != null)
        {
            bret = _class.CallStatic<Boolean>("requestPermissions", permission);
        }

        if(bret)
        {
            _callback = callback;
        }
        else
        {
            // When the Java call returns false or no class is loaded, the caller gets false at
            // once and nothing waits for an event.
            callback(false);
        }
    }

    //
    // --- Event from Android Java ---
    //

    void OnAndroidEvents(string param)
    {
        // Convert.ToBoolean accepts only "True" or "False" (case-insensitive) and throws for any
        // other text.
        bool b = Convert.ToBoolean(param);
        
        if (_callback != null)
        {
            _callback(b);
            _callback = null;
        }
    }

}
