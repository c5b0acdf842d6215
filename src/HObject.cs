// Base of every battle object (pawns, agents): registers itself with HObjectManager by instance id.
using System.Collections.Generic;
using UnityEngine;

public class HObject : MonoBehaviour
{
    protected virtual void Awake()
    {
        HObjectManager.Register(this);
    }
}

public static class HObjectManager
{
    static readonly Dictionary<int, HObject> _objects = new Dictionary<int, HObject>();

    public static void Register(HObject obj) { _objects[obj.GetInstanceID()] = obj; }

    public static void ClearAllDic() { _objects.Clear(); }
}
