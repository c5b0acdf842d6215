using UnityEngine;

namespace FrameWork.HotUpdate
{
    // An asset or asset bundle that ResMgr keeps by name; Temp ones go when the temporary caches are cleared.
    public class CacheBase
    {
        public string name;
        public CacheType type;
        public Object obj;

        public CacheBase(string name, CacheType type, Object obj)
        {
            this.name = name;
            this.type = type;
            this.obj = obj;
        }

        // Drops the cached object; a bundle is unloaded with everything loaded from it.
        public void Dispose()
        {
            AssetBundle ab = obj as AssetBundle;
            if (ab != null)
            {
                ab.Unload(true);
            }
            obj = null;
        }

        // Frees a bundle's own data while the assets already taken from it stay alive.
        public void DisposeABMirrorMemory()
        {
            AssetBundle ab = obj as AssetBundle;
            if (ab != null)
            {
                ab.Unload(false);
            }
            obj = null;
        }
    }
}
