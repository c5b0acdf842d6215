/*
 * Loads the StaticValue table into a dictionary from id to float and answers lookups by the
 * StaticType's int value. Init must run before GetStaticValue, and a later Init rebuilds the
 * dictionary from scratch.
 */
using System.Collections.Generic;
using Ixvovik;
using UnityEngine;

// The game's global parameters: the StaticValue table, one value per StaticType id.
public class StaticValueManager : MonoBehaviour
{
    public static StaticValueManager Instance
    {
        get { return GameRoot.Instance != null ? GameRoot.Instance.staticValueManager : null; }
    }

    readonly Dictionary<int, float> _values = new Dictionary<int, float>();

    public void Init()
    {
        _values.Clear();
        List<StaticValue> rows = DAO<StaticValue>.GetAllInfos("StaticValue");
        if (rows == null)
        {
            Debug.LogError("[StaticValueManager] table StaticValue missing");
            return;
        }
        foreach (StaticValue row in rows)
        {
            // When two rows share an id, the later row overwrites the earlier one.
            _values[row.id] = row.value;
        }
    }

    public float GetStaticValue(StaticType type)
    {
        float value;
        if (!_values.TryGetValue((int)type, out value))
        {
            Debug.LogError("[StaticValueManager] no StaticValue row " + (int)type + " (" + type + ")");
        }
        // A missing id logs an error and returns 0, the default TryGetValue leaves in value.
        return value;
    }
}
