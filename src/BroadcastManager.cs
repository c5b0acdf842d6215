using UnityEngine;

// GameRoot's server-broadcast manager: the game shows no broadcasts offline; this holds nothing of its own.
public class BroadcastManager : MonoBehaviour
{
    public void Init()
    {
    }
}
