/*
 * Builds a map from each bundle name to the bundles it names directly, by reading the build's text
 * manifest line by line. RetrivaAllAssetName walks that map to collect everything a bundle needs,
 * directly or through others. Init must run before any lookup. Until then, or when the manifest
 * file is missing, the map is empty and every lookup returns an empty array.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace FrameWork.HotUpdate
{
    // The bundles' dependencies, read from the build's text manifest HUtils.DataPath + "<platform>.manifest"
    // (AssetBundleInfos: "Name: <bundle>" followed by its "Dependency_N: <bundle>" lines).
    public class ABManifestLoader
    {
        /// <summary>
        /// The one shared loader, made lazily by GetInstance.
        /// </summary>
        static ABManifestLoader _instance;
        readonly Dictionary<string, List<string>> _deps = new Dictionary<string, List<string>>();

        public static ABManifestLoader GetInstance()
        {
            if (_instance == null)
            {
                _instance = new ABManifestLoader();
            }
            return _instance;
        }

        public void Init()
        {
            // Cleared first, so calling Init again replaces the old map instead of merging into
            // it.
            _deps.Clear();
            string file = HUtils.DataPath + HUtils.GetPlatform() + ".manifest";
            if (!File.Exists(file))
            {
                // The map stays empty here, so later dependency lookups find nothing.
                Debug.LogWarning("[ABManifestLoader] no manifest at " + file);
                return;
            }
            List<string> current = null;
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                // Lines with no colon, such as blank lines or headers, are ignored.
                int colon = line.IndexOf(':');
                if (colon < 0)
                {
                    continue;
                }
                // The value is everything after the first colon, trimmed.
                string value = line.Substring(colon + 1).Trim();
                if (line.StartsWith("Name:"))
                {
                    // A repeated Name replaces that bundle's earlier list. Dependency lines after
                    // it go into the new list.
                    _deps[value] = current = new List<string>();
                }
                else if (line.StartsWith("Dependency_") && current != null)
                {
                    // Dependency lines that come before any Name line have no list to join and are
                    // dropped.
                    current.Add(value);
                }
            }
        }

        // Every bundle the named one needs, directly or through others.
        public string[] RetrivaAllAssetName(string bundleName)
        {
            // The set doubles as the visited list. The starting bundle is only in it if some
            // dependency chain leads back to it.
            HashSet<string> all = new HashSet<string>();
            Stack<string> todo = new Stack<string>();
            todo.Push(bundleName);
            while (todo.Count > 0)
            {
                List<string> deps;
                if (_deps.TryGetValue(todo.Pop(), out deps))
                {
                    // all.Add is true only for a name not seen before, so each dependency is
                    // pushed once and cycles end. Example: A→B,C and B→C gives {B, C}.
                    foreach (string dep in deps.Where(all.Add))
                    {
                        todo.Push(dep);
                    }
                }
            }
            // HashSet order is not defined, so callers should not rely on the order of the
            // returned names.
            return all.ToArray();
        }
    }
}
