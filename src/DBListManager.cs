/*
 * Copies every table of the open database into the static GameDataObjct map, keyed by table name,
 * with each row as a column-name-to-value dictionary; DAO reads its preloaded tables from this
 * map. Init queries through DBManager.execute, so DBManager.Init must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixvovik;

public class DBListManager : MonoBehaviour {

    public static DBListManager Instance
    {
        get
        {
            if (GameRoot.Instance != null)
            {
                return GameRoot.Instance.dbListManager;
            }
            else
            {
                return null;
            }
        }
    }
    /// <summary>
    /// 游戏内所有数据
    /// </summary>
    public static Dictionary<string, List<Dictionary<string, object>>> GameDataObjct = new Dictionary<string, List<Dictionary<string, object>>>();

    public bool Init()
    {
        // An unqualified sqlite_master lists only the main database's tables, so tables of the
        // attached player database are not loaded.
        List<Dictionary<string, object>> tableNameList = DBManager.Instance.execute("SELECT name FROM sqlite_master WHERE type='table'",new object[0]);
        for (int i = 0; i < tableNameList.Count; i++)
        {
            foreach(KeyValuePair<string,object> item in tableNameList[i])
            {
                string curName = item.Value.ToString();
                List<Dictionary<string, object>> curTableList = DBManager.Instance.execute("select * from " + curName);
                // Add throws on a name already present, and the static map is never cleared, so a
                // second Init throws.
                GameDataObjct.Add(curName, curTableList);
            }
        }
        return true;
    }
}
