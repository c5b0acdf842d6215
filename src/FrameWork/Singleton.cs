using System;
using System.Reflection;
using UnityEngine;

namespace FrameWork
{
    // Shared instance of a MonoBehaviour: the GameRoot manager of type T when GameRoot holds one, else the live
    // component in the scene, else a new kept GameObject carrying T.
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;
        private static readonly FieldInfo RootField = Array.Find(typeof(GameRoot).GetFields(BindingFlags.Public | BindingFlags.Instance), f => f.FieldType == typeof(T));

        public static T Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }
                if (RootField != null)
                {
                    GameRoot root = GameRoot.Instance;
                    _instance = root != null ? RootField.GetValue(root) as T : null;
                    return _instance;
                }
                _instance = FindObjectOfType<T>();
                if (_instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<T>();
                }
                return _instance;
            }
        }
    }
}
