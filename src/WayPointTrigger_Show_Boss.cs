/*
 * A waypoint trigger that sends the BossActive event after a configurable delay, while OnTrigger
 * itself returns at once.
 */
using UnityEngine;

public class WayPointTrigger_Show_Boss : WayPointTrigger
{
    public float delay = 2.3f;

    public override bool OnTrigger(WayPoint wayPoint, GameObject sender)
    {
        // Invoke looks up SendEvent by its name, so renaming that method breaks the delayed call.
        Invoke("SendEvent", delay);

        return true;
    }

    private void SendEvent()
    {
        EventDispatcher.SendEvent("BossActive");
    }

    protected void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(transform.position, Vector3.one);
    }
}
