using System.Collections.Generic;

namespace Ixvovik
{
    /// <summary>
    /// What the hot-update loading has done so far: whether the scenes' shared dependency bundle is loaded, and the
    /// scene bundles already loaded once (LoadingPage).
    /// </summary>
    public static class SceneManager
    {
        public static bool hasLoadScenesDep;
        public static List<string> levelsHasLoaded = new List<string>();
    }
}
