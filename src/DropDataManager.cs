/*
 * Defines the config shapes for challenge drops, plus a manager that buffers drop-package ids.
 * Callers add ids one at a time with AddDropID, then drain them with GetAllBeKilledAiPkgId, which
 * returns a copy and empties the buffer.
 */
using System.Collections.Generic;
using UnityEngine;
//挑战关卡掉落物类型
public class DropItemData
{
    public int itemType;
    public int itemId;
    public int itemRevId;
    public int itemWeight;
    public DropItemData() { }
}
public class ChallengeDrop
{
    public int id;//掉落表ID
    
    public float probability;//掉落物品的概率

    public int dropTypeNum;//随机挑选掉落物数量

    public List<DropItemData> itemDatas = new List<DropItemData>();
    public ChallengeDrop() { }
}
public class DropDataManager:MonoBehaviour
{
    private Dictionary<int, ChallengeDrop> _challengeDropCfgDict = new Dictionary<int, ChallengeDrop>();
    private List<int> dropIDs = new List<int>(); 
    /// <summary>
    /// Resolves through GameRoot.Instance, so it is null until that root exists.
    /// </summary>
    public static DropDataManager Instance
    {
        get
        {
            if (GameRoot.Instance != null)
            {
                return GameRoot.Instance.dropDataManager;
            }
            return null;
        }
    }


  
    /// <summary>
    /// Returns null, not an empty list, when nothing is buffered. The ids are copied before Clear,
    /// so the returned list keeps them while the buffer starts empty for the next batch.
    /// </summary>
    public List<int> GetAllBeKilledAiPkgId()
    {
        if (dropIDs.Count > 0)
        {
            List<int> temp = new List<int>();
            for (int i = 0; i < dropIDs.Count; i++)
            {
                temp.Add(dropIDs[i]);
            }
            dropIDs.Clear();
            return temp;
        }
        return null;
    }

    public void AddDropID(int id)
    {
        dropIDs.Add(id);
    }

    /// <summary>
    /// Has the same effect as calling Clear directly; an empty buffer is simply left as it is.
    /// </summary>
    public void ClearDropIDs()
    {
        if (dropIDs.Count > 0)
        {
            dropIDs.Clear();
        }
    }

    /// <summary>
    /// Does no setup and always reports success.
    /// </summary>
    public bool Init()
    {
        return true;
    }
}
