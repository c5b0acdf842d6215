using Ixvovik;
using UnityEngine;

namespace HotUpdate
{
    // One asset bundle known to ResManager (from the downloaded files list): its file and the bundles it depends on.
    // Init loads the direct dependencies first (each loads its own), then the bundle's file.
    public class Bundle
    {
        public readonly string name;
        string _filePath;
        string[] _allDeps;
        string[] _directDeps;
        AssetBundle _ab;

        public Bundle(string name)
        {
            this.name = name;
        }

        public void SetFilePath(string filePath)
        {
            _filePath = filePath;
        }

        public void SetAllDependency(string[] deps)
        {
            _allDeps = deps ?? new string[0];
        }

        public void SetDirectDependency(string[] deps)
        {
            _directDeps = deps ?? new string[0];
        }

        public bool IsLoaded()
        {
            return _ab != null;
        }

        public void Init()
        {
            foreach (string dep in _directDeps ?? new string[0])
            {
                Bundle bundle = ResManager.GetInstance().GetBundleByName(dep);
                if (bundle != null && !bundle.IsLoaded())
                {
                    bundle.Init();
                }
            }
            _ab = string.IsNullOrEmpty(_filePath) ? null : AssetBundle.LoadFromFile(_filePath);
            if (_ab == null)
            {
                Log.W("[Bundle] {0}: no file to load ({1})", name, _filePath);
            }
        }

        public void UnLoad(bool unloadAllLoadedObjects)
        {
            if (_ab != null)
            {
                _ab.Unload(unloadAllLoadedObjects);
                _ab = null;
            }
        }
    }
}
