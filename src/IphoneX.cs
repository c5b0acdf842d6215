/*
 * At start, finds the object named "liuhai" and shows it only when IsIosBang on the SDK's billing
 * helper returns true, otherwise hides it. Nothing happens if the object is absent.
 */
using UnityEngine;

public class IphoneX :MonoBehaviour{



    void Start()
    {
        GameObject obj = GameObject.Find("liuhai");

        if (obj != null)
        {
            if (SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.IsIosBang())
            {
                obj.SetActive(true);
            }
            else
            {
                obj.SetActive(false);
            }
        }


    }

}
