using UnityEngine;

// A point of a path that bots and the player move along; its WayPointTrigger components act when it is reached.
public class WayPoint : MonoBehaviour
{
    public int AttackTarget;    // which target a bot reaching this point attacks

    public Vector3 GetPosition()
    {
        return transform.position;
    }
}

// A path of way points in order.
public class Route : MonoBehaviour
{
    public GameObject[] wayPoints = new GameObject[0];

    public WayPoint[] PathWayPoints
    {
        get
        {
            WayPoint[] r = new WayPoint[wayPoints.Length];
            for (int i = 0; i < r.Length; i++) r[i] = wayPoints[i] != null ? wayPoints[i].GetComponent<WayPoint>() : null;
            return r;
        }
    }

    public Vector3 GetStartPosition()
    {
        return wayPoints.Length > 0 && wayPoints[0] != null ? wayPoints[0].transform.position : transform.position;
    }
}
