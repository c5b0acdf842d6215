/**
 * 用于缓存列表中常用的控件，快速索引访问
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Collects each active child Text, found by GetComponentsInChildren with its default of skipping
/// inactive objects, into a dictionary keyed by GameObject name. When two share a name, the first
/// found is kept.
/// </summary>
public class UIListUtil : MonoBehaviour
{
    // 缓存名称
    public UIListType[] cacheNames;

    // 缓存列表
    private Dictionary<string, object> _dict = new Dictionary<string, object>();

    // Use this for initialization
    void Awake()
    {
        Text[] txtArray = gameObject.GetComponentsInChildren<Text>();
        for (int i = 0; i < txtArray.Length; i++)
        {
            if (!_dict.ContainsKey(txtArray[i].gameObject.name))
            {
                _dict.Add(txtArray[i].gameObject.name, txtArray[i]);
            }
        }
    }

    void OnDestroy()
    {
        _dict.Clear();
        _dict = null;
    }
    /// <summary>
    /// Returns the cached Text as object, so callers must cast it. An unknown key logs and returns
    /// null. It must not be called after OnDestroy, which sets the dictionary to null.
    /// </summary>
    public object GetObjWithString(string key)
    {
        if (_dict.ContainsKey(key))
        {
            return _dict[key];
        }
        Debug.Log(string.Format("UIListUtil GetObj error key={0}", key));
        return null;
    }
}
