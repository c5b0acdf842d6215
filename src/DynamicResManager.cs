using UnityEngine;

// The downloader of optional resources on the enter page (EnterPage._drMng, a prefab reference). The page only holds
// it; the resources it would fetch ship with this build, so it has nothing to do.
public class DynamicResManager : MonoBehaviour
{
}
