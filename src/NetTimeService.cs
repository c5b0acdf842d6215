/*
 * Fetches the server's current time and hands it back as a string through callbacks. GetNetTime
 * goes through HttpManager while a wait view is shown, and it records each outcome in the instance
 * fields. GetDateTime issues a GET via GetData, which runs StartGetData as a coroutine on
 * HudManager and passes the response text back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Ixvovik;
using UnityEngine.Networking;

public partial class NetTimeService
{
    private static NetTimeService _instance = null;
    private JsonData _responseData;
    private int _errorCode;
    private ResponseType _responseType;
    public NetTimeService() { }

    public static NetTimeService Instance
    {
        get { if (_instance == null) { _instance = new NetTimeService(); } return _instance; }
    }
    public DateTime GetNetTime(Action<string> SucceTime, Action<string> FailTime = null)
    {
        HudManager.Instance.PopWaitView(null);
        // The returned DateTime is this default value; the server time reaches callers only
        // through SucceTime, after the request completes.
        DateTime dataTime = new DateTime();
        var getNetTime = new Dictionary<string, string>();
        getNetTime.Add("id", "39");
        // Every callback hides the wait view opened above, and both failure paths pass only the
        // numeric code to FailTime.
        HttpManager.Instance.SendInBackground(UIURLDefs.GetNetTime, "get", getNetTime, (data) =>
        {
            HudManager.Instance.HideWaitViewFull();
            _responseData = data;
            _responseType = ResponseType.Success;
            if (SucceTime != null)
                SucceTime(_responseData["currentTime"].ToString());

        }, (failCode) =>
        {
            HudManager.Instance.HideWaitViewFull();
            _errorCode = failCode;
            _responseType = ResponseType.LogicError;
            if (FailTime != null)
                FailTime(failCode.ToString());
        },
        (code) =>
        {
            HudManager.Instance.HideWaitViewFull();
            _errorCode = code;
            _responseType = ResponseType.SystemError;
            if (FailTime != null)
                FailTime(code.ToString());
        });
        return dataTime;
    }

    public void GetDateTime(Action<string> SucceTime, Action<string> FailTime = null)
    {
        var request = GetData(CommonConstants.GameServerUrl + "ServerTime",
            (string data) =>
            {
                HudManager.Instance.HideWaitViewFull();
                if (!string.IsNullOrEmpty(data))
                {
                    string currentTime = null;
                    // A parse failure or a missing data.currentTime key is swallowed, which leaves
                    // currentTime null, so the raw body goes to FailTime instead.
                    try
                    {
                        JsonData mapData = LitJson.JsonMapper.ToObject(data);
                        currentTime = mapData["data"]["currentTime"].ToString();
                    }
                    catch (Exception)
                    {
                    }
                    // FailTime is called here without a null check, so callers of GetDateTime must
                    // supply it.
                    if (currentTime != null)
                        SucceTime(currentTime);
                    else
                        FailTime(data);
                }
                else
                {
                    FailTime(data);
                }

            }, 10);
    }

    /// <summary>
    /// 使用Unity获取URL内容
    /// </summary>
    /// <param name="url">URL</param>
    /// <param name="callBack">返回值</param>
    /// <param name="timeOut">超时时间（单位：秒）</param>
    public UnityWebRequest GetData(string url, Action<string> callBack, int timeOut = 0)
    {
        UnityWebRequest www = UnityWebRequest.Get(url);

        // A timeout of 0 or less keeps the request's default timeout.
        if (timeOut > 0)
        {
            www.timeout = timeOut;
        }
        HudManager.Instance.StartCoroutine(StartGetData(www, callBack));
        return www;
    }
    /// <summary>
    /// 开始获取
    /// </summary>
    /// <param name="data">URL</param>
    /// <param name="callBack">返回值</param>
    IEnumerator StartGetData(UnityWebRequest data, Action<string> callBack)
    {
        using (data)
        {
            yield return data.Send();

            // The text is passed on without checking for a transfer error. An exception from the
            // callback is swallowed, so the using block still disposes the request.
            try
            {
                callBack(data.downloadHandler.text);
            }
            catch(Exception)
            {}
        }
    }
}
