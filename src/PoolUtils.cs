/*
 * Keeps one Pool per EPoolType, created on first use by GetPool and kept in static state for the
 * whole run. Spawn takes a free instance from the stack of its source prefab, or instantiates one
 * and records which prefab it came from. Despawn takes it out of the pool's spawned list and
 * pushes it back onto that prefab's stack. Delayed despawns run as coroutines on a hidden Runner
 * object that survives scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Object pools of the battle: Spawn reuses an inactive copy of the same prefab (or instantiates one) and activates
// it; Despawn deactivates it, at once or after a delay, and keeps it for the next Spawn.
public static class PoolUtils
{
    public class Pool
    {
        /// <summary>
        /// These are the instances currently out of this pool. Despawn returns only objects found
        /// here.
        /// </summary>
        public List<Transform> _spawned = new List<Transform>();
        /// <summary>
        /// Free instances are stacked per source prefab.
        /// </summary>
        internal Dictionary<Object, Stack<GameObject>> _free = new Dictionary<Object, Stack<GameObject>>();
        /// <summary>
        /// Maps each instance made by Spawn to its prefab, so Despawn finds the right stack.
        /// </summary>
        internal Dictionary<GameObject, Object> _prefabOf = new Dictionary<GameObject, Object>();
    }

    // Runs the delayed despawns.
    class Runner : MonoBehaviour { }

    static readonly Dictionary<EPoolType, Pool> Pools = new Dictionary<EPoolType, Pool>();
    /// <summary>
    /// _runner is created on the first delayed despawn.
    /// </summary>
    static Runner _runner;

    public static Pool GetPool(EPoolType type)
    {
        Pool pool;
        if (!Pools.TryGetValue(type, out pool))
        {
            pool = new Pool();
            Pools.Add(type, pool);
        }
        return pool;
    }

    public static GameObject Spawn(GameObject prefab, EPoolType type = EPoolType.Default)
    {
        // The copy takes the prefab's own position and rotation.
        return prefab == null ? null : Spawn(prefab, prefab.transform.position, prefab.transform.rotation, type);
    }

    public static GameObject Spawn(string path, EPoolType type = EPoolType.Default)
    {
        // A result that is not a GameObject becomes null and is logged.
        GameObject prefab = ResManager.GetInstance().Load(path) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("[PoolUtils] no prefab at " + path);
            return null;
        }
        return Spawn(prefab, type);
    }

    public static GameObject Spawn(GameObject prefab, Vector3 pos, Quaternion rot, EPoolType type = EPoolType.Default)
    {
        if (prefab == null)
        {
            return null;
        }
        Pool pool = GetPool(type);
        GameObject go = null;
        Stack<GameObject> free;
        // Only instances of this very prefab, in this pool, are reused.
        if (pool._free.TryGetValue(prefab, out free))
        {
            while (go == null && free.Count > 0)
            {
                go = free.Pop();   // entries destroyed with their scene read as null and are dropped
            }
        }
        if (go == null)
        {
            // A fresh instance is recorded against its prefab so it can return later.
            go = Object.Instantiate(prefab);
            pool._prefabOf[go] = prefab;
        }
        go.transform.position = pos;
        go.transform.rotation = rot;
        go.SetActive(true);
        // The instance joins the pool of the given type. Despawning it with another type only
        // hides it: for example, Spawn with pool A and Despawn with Default fails the Remove in
        // Default, and the object stays in A's list.
        pool._spawned.Add(go.transform);
        return go;
    }

    public static void Despawn(GameObject go, EPoolType type = EPoolType.Default)
    {
        Despawn(go, 0f, type);
    }

    public static void Despawn(GameObject go, float delay, EPoolType type = EPoolType.Default)
    {
        if (go == null)
        {
            return;
        }
        // With a delay the whole call is deferred, including hiding the object.
        if (delay > 0f)
        {
            if (_runner == null)
            {
                GameObject host = new GameObject("PoolUtils");
                // DontDestroyOnLoad keeps pending coroutines running across scene loads.
                Object.DontDestroyOnLoad(host);
                _runner = host.AddComponent<Runner>();
            }
            _runner.StartCoroutine(DespawnLater(go, delay, type));
            return;
        }
        Pool pool = GetPool(type);
        // The object is hidden even when it is not found in this pool.
        go.SetActive(false);
        if (!pool._spawned.Remove(go.transform))
        {
            return;   // not spawned from this pool (or already back): only hidden
        }
        Object prefab;
        if (pool._prefabOf.TryGetValue(go, out prefab))
        {
            Stack<GameObject> free;
            if (!pool._free.TryGetValue(prefab, out free))
            {
                free = new Stack<GameObject>();
                pool._free.Add(prefab, free);
            }
            free.Push(go);
        }
    }

    static IEnumerator DespawnLater(GameObject go, float delay, EPoolType type)
    {
        yield return new WaitForSeconds(delay);
        // If the object was destroyed during the wait, the null check at the top returns.
        Despawn(go, 0f, type);
    }

    // Before a scene change: every spawned object goes back to its pool.
    public static void DespawnAll()
    {
        foreach (KeyValuePair<EPoolType, Pool> kv in Pools)
        {
            // ToArray copies the list, because Despawn removes entries from _spawned during the
            // loop.
            foreach (Transform t in kv.Value._spawned.ToArray())
            {
                if (t == null)
                {
                    // Destroyed objects compare equal to null and are just dropped from the list.
                    kv.Value._spawned.Remove(t);
                }
                else
                {
                    Despawn(t.gameObject, 0f, kv.Key);
                }
            }
        }
    }
}
