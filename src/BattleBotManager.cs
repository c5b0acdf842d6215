/*
 * Spawns prefabs looked up by integer id, and keeps one battle UI object that is hidden by parking
 * it under a pool object and reused on reset. The UI prefab is loaded only when no cached UI
 * exists. The manager itself is reached through GameRoot.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixvovik;

public class BattleBotManager : MonoBehaviour {
    GameObject pool;
    GameObject BattleUI;

    public Dictionary<int, GameObject> BotGameObjectDic = new Dictionary<int, GameObject>();
    /// <summary>
    /// Returns null while GameRoot has no instance, so callers must check before use.
    /// </summary>
    public static BattleBotManager Instance
    {
        get
        {
            if (GameRoot.Instance != null)
            {
                return GameRoot.Instance.battleBotManager;
            }
            else
            {
                return null;
            }
        }
    }
    public void Init()
    {
    }
    public GameObject EnterBattle(int id,Vector3 position,Quaternion rotation)
    {
        // The indexer throws KeyNotFoundException for an id that was never added to
        // BotGameObjectDic.
        GameObject go = GameObject.Instantiate(BotGameObjectDic[id], position, rotation);
        return go;
    }
    public void SetBattleHide()
    {
        BattleUI.SetActive(false);
        BattleUI.transform.parent = pool.transform;

    }
    public GameObject ResetBattleUI()
    {
        // Reuses the cached UI by moving it out of the pool to the scene root and reactivating it.
        if(BattleUI!=null)
        {
            BattleUI.transform.parent = null;
            BattleUI.SetActive(true);
            return BattleUI;
        }
        Object obj = ResManager.GetInstance().Load("Prefabs/Pve/BattleUI_PVE");
        GameObject go = Object.Instantiate(obj) as GameObject;
        go.name = "BattleUI";
        BattleUI = go;
        return go;
    }
}
