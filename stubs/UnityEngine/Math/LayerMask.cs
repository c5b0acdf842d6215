// Stand-in for UnityEngine.LayerMask (Unity engine, not available here): layer bit mask; layer names get stable indices on first ask.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly List<string> Names = new List<string>
        {
            "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null
        };

        int _mask;

        public int value { get => _mask; set => _mask = value; }

        public static implicit operator int(LayerMask m) => m._mask;
        public static implicit operator LayerMask(int i) => new LayerMask { _mask = i };

        public static int NameToLayer(string name)
        {
            if (string.IsNullOrEmpty(name)) return -1;
            lock (Names)
            {
                int i = Names.IndexOf(name);
                if (i >= 0) return i;
                if (Names.Count >= 32) return -1;
                Names.Add(name);
                return Names.Count - 1;
            }
        }
    }
}
