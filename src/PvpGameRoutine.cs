/*
 * Places PVP agents at bunkers found by child path under Scene_1 and gives those bunkers network
 * ids. Bunker groups are named Bunkers plus side and side position, so side 1, position 0 gives
 * Scene_1/Bunkers10.
 */
using UnityEngine;
using Ixvovik;

public class PvpGameRoutine : MonoBehaviour
{
    private static PvpGameRoutine _instance;

    public int _pvpMaxPlayer1Side = 1;
    public int _pvpMaxBunkerCount1Side = 4;

    private Bunker[] GetBunkers(int side,int sidePos)
    {
            string path = "Scene_1/Bunkers" + side + sidePos;
            Transform root = transform.Find(path);
            if (root != null)
            {
                return root.GetComponentsInChildren<Bunker>();
            }
        return null;
    }
	
	void Awake () {
	}

    public void SetPos(int side,int sidePos,int bunkerIdex,int mode,AIAgent app )
    {
        Debug.Log("show side----"+side+"sidePos---"+sidePos+"-----"+bunkerIdex+"name---"+app.gameObject.name);

		Debug.Log("show side----");
        string path = "Scene_1/Bunkers" + side + sidePos + "/Bunker";
		Debug.Log (path+ bunkerIdex%4);
        // The index wraps by _pvpMaxBunkerCount1Side, so 6 with the default 4 picks Bunker2. A
        // missing child makes Find return null and GetComponent throw.
        Bunker bunker = transform.Find(path + bunkerIdex % _pvpMaxBunkerCount1Side).GetComponent<Bunker>();

        app.Teleport(bunker);
    }

    public Bunker GetRandomBunker(int side, int sidePos)
    {
        // The integer Range excludes its upper bound, so this picks Bunker0 to Bunker3.
        int random = UnityEngine.Random.Range(0, 4);
        string path = "Scene_1/Bunkers" + side + sidePos + "/Bunker";
        Bunker bunker = transform.Find(path + random).GetComponent<Bunker>();
        return bunker;
    }

    public void InitNetID()
    {
        int maxNetID = 0;
        // Forced to 1, so only position 0 of sides 0 and 1 is visited.
        _pvpMaxPlayer1Side = 1;
        for (int side = 0; side < 2; ++side)
        {
            for (int sidePos = 0; sidePos < _pvpMaxPlayer1Side; ++sidePos)
            {
                Bunker[] bunkers = GetBunkers(side,sidePos);
                if (bunkers != null)
                {
                    for (int i = 0; i < bunkers.Length; ++i)
                    {
                        // Ids start at 401 and continue across groups. With four bunkers per
                        // group, side 0 gets 401 to 404 and side 1 gets 405 to 408; a missing
                        // group uses no ids.
                        bunkers[i].RegisterNetID(400 + 1 + i + maxNetID);
                    }
                    maxNetID += bunkers.Length;
                }
            }
        }

    }
}
