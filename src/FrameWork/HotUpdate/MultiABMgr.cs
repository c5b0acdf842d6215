/*
 * Loads one asset from a downloaded bundle in a coroutine for ResMgr. First every dependency
 * bundle named by ABManifestLoader is loaded, one at a time, and cached as a bundle. Then the
 * bundle itself is loaded, the asset is taken out and cached under the asset's own name, and the
 * bundle is unloaded. At the end the path is removed from ResMgr.loadingAbList and both callbacks
 * fire, whether or not the load worked.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

namespace FrameWork.HotUpdate
{
    // One asset loaded from a downloaded bundle for ResMgr: the bundle's dependencies (cached by name), then the
    // bundle, whose asset is cached under its name and handed to the callbacks (null when the bundle is missing).
    public class MultiABMgr
    {
        readonly string _assetName;
        readonly Action<string> _onLoadComplete;
        readonly object[] _args;
        readonly Action<Object, object[]> _onAssetLoadComplete;
        readonly CacheType _type;

        public MultiABMgr(string assetName, string abPath, Action<string> onLoadComplete, object[] args, Action<Object, object[]> onAssetLoadComplete, bool cache)
        {
            _assetName = assetName;
            _onLoadComplete = onLoadComplete;
            _args = args;
            _onAssetLoadComplete = onAssetLoadComplete;
            // The cache flag decides the lifetime of everything this loader caches, both the
            // dependency bundles and the asset.
            _type = cache ? CacheType.Resident : CacheType.Temp;
        }

        // abPath is "<platform>/<bundle>"; the bundle files sit under HUtils.DataPath, which ends in the platform.
        public IEnumerator LoadAssetBundle(string abPath)
        {
            string prefix = HUtils.GetPlatform() + "/";
            // Example: with platform "Android", "Android/ui/main" becomes "ui/main", read from
            // HUtils.DataPath + "ui/main". A path without the prefix is used unchanged.
            string name = abPath.StartsWith(prefix) ? abPath.Substring(prefix.Length) : abPath;
            ResMgr mgr = ResMgr.Instance;
            foreach (string dep in ABManifestLoader.GetInstance().RetrivaAllAssetName(name))
            {
                // Dependencies already cached are skipped, and so are files that are not on disk.
                // Neither stops the main load.
                if (!mgr.ContainsCache(dep) && File.Exists(HUtils.DataPath + dep))
                {
                    AssetBundleCreateRequest depRequest = AssetBundle.LoadFromFileAsync(HUtils.DataPath + dep);
                    yield return depRequest;
                    if (depRequest.assetBundle != null)
                    {
                        // A dependency that fails to load is not cached, and loading goes on.
                        mgr.AddCache(dep, _type, depRequest.assetBundle);
                    }
                }
            }
            Object asset = null;
            if (File.Exists(HUtils.DataPath + name))
            {
                AssetBundleCreateRequest request = AssetBundle.LoadFromFileAsync(HUtils.DataPath + name);
                yield return request;
                if (request.assetBundle != null)
                {
                    asset = request.assetBundle.LoadAsset(_assetName);
                    // Unload(false) frees the bundle but keeps the loaded asset alive. Only the
                    // asset is cached, never this bundle.
                    request.assetBundle.Unload(false);
                    if (asset != null)
                    {
                        // Cached under the asset name, not the bundle name.
                        mgr.AddCache(_assetName, _type, asset);
                    }
                }
            }
            // Removed in every outcome, including a missing file or a failed load.
            mgr.loadingAbList.Remove(abPath);
            if (_onLoadComplete != null)
            {
                // Gets abPath exactly as it was passed, platform prefix included.
                _onLoadComplete(abPath);
            }
            if (_onAssetLoadComplete != null)
            {
                // The asset is null when the bundle file is missing, fails to load or has no asset
                // of that name.
                _onAssetLoadComplete(asset, _args);
            }
        }
    }
}
