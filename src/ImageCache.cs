/*
 * Holds sprites assigned in the inspector under their keys. Awake builds a lookup with lowercased
 * keys, and GetSpriteByPath lowercases its argument the same way, so lookups ignore case and
 * return null when no entry matches.
 */
using UnityEngine;
using System;
using System.Collections.Generic ;

/// <summary>
/// Image cache.分包资源统一管理
/// </summary>
public class ImageCache : MonoBehaviour
{
    private Dictionary<string, Sprite> _cacheDic = new Dictionary<string, Sprite>();

    private static ImageCache _instance;

    public static ImageCache Instance
    {
        get
        {
            if (_instance == null)
            {
                // With no instance yet, a new GameObject gets this component, and its Awake then
                // replaces _instance.
                var obj = new GameObject("ImageCache");
                _instance = obj.AddComponent<ImageCache>();

            }
            return _instance;
        }

    }

    [Serializable]
	public class SpriteCacheInfo
	{
        public Sprite _sprite;
        public string _key;
	}

    public SpriteCacheInfo[] _cacheInfos;

	private void Awake()
	{
		_instance = this;
		for (int i = 0; i < _cacheInfos.Length; ++i)
        {
            // Two entries whose keys differ only in case make Add throw here.
            _cacheDic.Add(_cacheInfos[i]._key.ToLower(), _cacheInfos[i]._sprite);
        }
        DontDestroyOnLoad(this);
	}

    public Sprite GetSpriteByPath(string key)
    {
        key = key.ToLower();
        if (_cacheDic.ContainsKey(key))
        {
            return _cacheDic[key];
        }
        return null ;
        
    }
}
