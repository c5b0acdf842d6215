/*
 * Routes named events through two static maps of multicast delegates. Handlers added with RegEvent
 * receive SendEvent calls. SendEventWithCallBack first stores a reply callback under the event
 * name, then calls the handlers with hasCallBack true; a handler can answer by calling
 * CallBackFunc with the same name. The maps are static, so entries persist until the UnReg methods
 * remove them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// MethodDispatcher 用于 Unity 平台方法派送
/// </summary>
/// 

public class EventDispatcher : MonoBehaviour
{
    /// <summary>
    /// 委托
    /// </summary>
    private static Dictionary<string, OnEvent> _eventDic = new Dictionary<string, OnEvent>();
    private static Dictionary<string, OnEventCallBack> _eventCallBackDic = new Dictionary<string, OnEventCallBack>();



    /// <summary>
    /// 注册事件
    /// </summary>
    /// <param name="eventName"></param>
    /// <param name="eventInst"></param>
    public static void RegEvent(string eventName, OnEvent eventInst)
    {
        // A null entry seeds the chain, and Combine with null yields just the new handler.
        // Registering the same handler twice makes it run twice per send.
        if (!_eventDic.ContainsKey(eventName))
        {
            _eventDic.Add(eventName, null);
        }
        _eventDic[eventName] = (OnEvent)Delegate.Combine(_eventDic[eventName], eventInst);
    }

    /// <summary>
    /// 注册事件
    /// </summary>
    /// <param name="eventName"></param>
    /// <param name="eventInst"></param>
    /// <param name="replaceCallBack">true清除没有用的回调，false一直调用</param>
    private static void RegCallBackEvent(string eventName, OnEventCallBack eventInst, bool replaceCallBack)
    {
        if (!_eventCallBackDic.ContainsKey(eventName))
        {
            _eventCallBackDic.Add(eventName, null);
        }
        // Without replace, each call appends another copy, so repeated sends with the same
        // callback make it run once per past send.
        if (!replaceCallBack)
        {
            _eventCallBackDic[eventName] = (OnEventCallBack)Delegate.Combine(_eventCallBackDic[eventName], eventInst);
        }
        else
        {
            // Remove drops one existing copy before Combine appends it again. A callback
            // registered once therefore stays there once and moves to the end of the chain.
            _eventCallBackDic[eventName] = (OnEventCallBack)Delegate.Remove(_eventCallBackDic[eventName], eventInst);
            _eventCallBackDic[eventName] = (OnEventCallBack)Delegate.Combine(_eventCallBackDic[eventName], eventInst);
        }
    }

    /// <summary>
    /// 反注册事件回调
    /// </summary>
    /// <param name="eventName"></param>
    /// <param name="eventCallBack"></param>
    public static void UnRegCallBackEvent(string eventName, OnEventCallBack eventInst)
    {
        // Unknown names and empty chains are a no-op, and removing a delegate that is not in the
        // chain leaves the chain unchanged.
        if (!_eventCallBackDic.ContainsKey(eventName) || _eventCallBackDic[eventName] == null)
        {
            return;
        }

        _eventCallBackDic[eventName] = (OnEventCallBack)Delegate.Remove(_eventCallBackDic[eventName], eventInst);
    }

    /// <summary>
    /// 发送消息，如果不需要返回值不要使用CallBack函数
    /// </summary>
    /// <param name="eventName"></param>
    /// <param name="options"></param>
    public static object[] SendEvent(string eventName, params object[] options)
    {
        // A null result means either that no handler exists or that a handler returned null.
        if (!_eventDic.ContainsKey(eventName) || _eventDic[eventName] == null)
        {
            return null;
        }

        // Invoking a multicast delegate runs every handler in registration order but returns only
        // the last handler's array.
        return _eventDic[eventName](false, options);
    }

    /// <summary>
    /// 调用发消息那一边的回调
    /// </summary>
    /// <param name="eventName"></param>
    /// <param name="options"></param>
    public static object[] CallBackFunc(string eventName, params object[] options)
    {
        if (!_eventCallBackDic.ContainsKey(eventName) || _eventCallBackDic[eventName] == null)
        {
            return null;
        }

        return _eventCallBackDic[eventName](options);
    }

    /// <summary>
    /// 发送消息，通过event的hasCallBack方法来判断返回
    /// </summary>
    /// <param name="eventName"></param>
    /// <param name="options"></param>
    public static object[] SendEventWithCallBack(string eventName, OnEventCallBack callback, bool replaceCallBack, params object[] options)
    {
        RegCallBackEvent(eventName, callback, replaceCallBack);
        // The event needs a registered handler chain, because the map is indexed directly here. An
        // unregistered name throws KeyNotFoundException.
        return _eventDic[eventName](true, options);
    }

    /// <summary>
    /// 反注册事件
    /// </summary>
    /// <param name="eventName"></param>
    /// <param name="eventInst"></param>
    public static void UnRegEvent(string eventName, OnEvent eventInst)
    {
        if (!_eventDic.ContainsKey(eventName) || _eventDic[eventName] == null)
        {
            return;
        }
        _eventDic[eventName] = (OnEvent)Delegate.Remove(_eventDic[eventName], eventInst);
    }

    /// <summary>
    /// 按钮触发,格式 ButtonClick.(屏幕名字).(按钮名字)
    /// </summary>
    /// <param name="eventName"></param>
    public static void OnButtonClick(string eventName)
    {
        // For "ButtonClick.Main.Start" this sends event "ButtonClick" with options "Main" and
        // "Start". A name with fewer than three parts throws IndexOutOfRangeException, and any
        // parts after the third are dropped.
        string[] eventArr = eventName.Split('.');
        SendEvent(eventArr[0], eventArr[1], eventArr[2]);
    }

    /// <summary>
    /// 回调事件
    /// </summary>
    /// <param eventName="hasCallBack">为事件回调参数</param>
    /// <param eventName="options">为传入参数</param>
    /// <returns></returns>
    public delegate object[] OnEvent(bool hasCallBack, object[] options);

    /// <summary>
    /// 回调事件, 这个回调是发送消息处理完后返回的参数
    /// </summary>
    /// <param eventName="options">为传入参数</param>
    /// <returns></returns>
    public delegate object[] OnEventCallBack(object[] options);
}
