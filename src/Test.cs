/*
 * Holds a camera post-effect base that builds a material from its shader on demand, and a test
 * harness that wires buttons to SDK billing calls. PostEffectBase creates the material on the
 * first read of _Material and keeps it after that. Test initialises the SDK in Start and then
 * binds each button to a billing handler or an empty one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

[RequireComponent(typeof(Camera))]
public class PostEffectBase : MonoBehaviour
{
    public Shader shader;//Shader属性

    Material _material;

    public Material _Material
    {
        get
        {
            // The material is built on first access. While the shader is missing or unsupported it
            // stays null, so every later read tries again.
            if (_material == null)
            {
                _material = GenerateMaterial(shader);
            }
            return _material;
        }
    }
    //定义材质
    protected Material GenerateMaterial(Shader shader)
    {
        if (shader == null)
        {
            return null;
        }

        if (shader.isSupported == false) return null;

        Material m = new Material(shader);
        // DontSave keeps this runtime-created material out of saved scenes.
        m.hideFlags = HideFlags.DontSave;

        if (m)
            return m;
        return null;
    }

}

public class Test : MonoBehaviour {
    public Button showV;
    public Button buy;
    public Button dingyue;
    public Button querySubs;
    public Button tuisong;
    void Start () {
        // The SDK is initialised before the listeners are added, so no button can trigger a
        // billing call before then.
        SDK.SniperSDKMgr.GetInstance().InitALLSDK();
        showV.onClick.AddListener(ShowV);
        buy.onClick.AddListener(Buy);
        dingyue.onClick.AddListener(DingYue);
        querySubs.onClick.AddListener(QuerySubs);
        tuisong.onClick.AddListener(Tuisong);
    }

    private void Tuisong()
    {
    }

    void PostNotificationSuccess(Dictionary<string, object> response)
    {
    }
    void PostNotificationFail(Dictionary<string, object> response)
    {
    }

    private void QuerySubs()
    {
        Debug.Log("查询订阅的结果是：" + SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.QuerySubscription(SDK.SDKConstKey.GOOGLE_SKU_NORMAL_SUBSCRIPTION));

    }

    private void DingYue()
    {
        SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Subscription(SDK.SDKConstKey.GOOGLE_SKU_NORMAL_SUBSCRIPTION);
    }

    private void Buy()
    {
        SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Buy(SDK.SDKConstKey.GOOGLE_SKU_NORMAL,null);
    }

    private void ShowV()
    {
    }
}

public class JObject
{
}
