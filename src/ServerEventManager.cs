/*
 * Forwards each top-level field of a server JSON object as a separate event. Instance is taken
 * from GameRoot and is null when GameRoot has no instance.
 */
using UnityEngine;

/// <summary>
/// server event manager.
/// </summary>
public class ServerEventManager : MonoBehaviour 
{
    public static readonly string KeyPrefix = "KeyPrefix.";

    public static ServerEventManager Instance
    {
        get
        {
            if (GameRoot.Instance != null)
            {
                return GameRoot.Instance.serverEventManager;
            }

            return null;
        }
    }

    public void Init()
    {
      
    }

    public void ParseEvent(LitJson.JsonData data)
    {
        Debug.Log("event >>>>>>" + data.ToJson());

        foreach (string key in data.Keys)
        {
            LitJson.JsonData param = data[key];
            // For example, a field "gold" is sent as event "KeyPrefix.gold", with that field's
            // JSON value as the argument.
            EventDispatcher.SendEvent(KeyPrefix + key, param);
        }
    }
}
