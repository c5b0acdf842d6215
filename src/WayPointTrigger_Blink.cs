/*
 * On trigger it only returns true. Awake logs an error if targetPoint was left unassigned.
 */
using UnityEngine;
using Ixvovik;

//闪现传送
public class WayPointTrigger_Blink : WayPointTrigger
{
    public Transform targetPoint;

    protected override void Awake()
    {
        base.Awake();

        if (targetPoint == null)
        {
            Debug.LogError("闪现点不能为空！！！");
        }
    }

    public override bool OnTrigger(WayPoint wayPoint, GameObject sender)
    {
        return true;
    }
}
