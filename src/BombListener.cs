/*
 * Listens for the BrokenBunker_Tutorial event from Awake until OnDestroy; when the event fires,
 * the handler shows _particleSystem and deactivates this object.
 */
using UnityEngine;

public class BombListener : MonoBehaviour
{

    [HideInInspector]
    public static string _Event = "BrokenBunker_Tutorial";
    public float delayTime;//爆炸延迟

    public GameObject _particleSystem;

    public BombController bombControl;
    // Use this for initialization
    void Awake()
    {
        EventDispatcher.RegEvent(_Event, OnBomnEventNotify);
    }

    void OnDestroy()
    {
        EventDispatcher.UnRegEvent(_Event, OnBomnEventNotify);
    }

    void Start()
    {

    }
    object[] OnBomnEventNotify(bool needCallBack, object[] options)
    {
        _particleSystem.SetActive(true);
        // Deactivating does not run OnDestroy, so the handler stays registered while the object is
        // inactive.
        gameObject.SetActive(false);
        return null;
    }
    void boom()
    {
        if (bombControl != null)
        {
            bombControl.OnTriggerBomb();        
        }
    }
}
