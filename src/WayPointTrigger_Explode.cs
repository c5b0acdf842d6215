/*
 * Detonates a BombPawn found under the arriving object and reports it to TaskManager, with the
 * sender's ActionController as victim. Without a bomb nothing happens, and it always returns true.
 */
using UnityEngine;
using Ixvovik;
using FrameWork;

//爆炸
public class WayPointTrigger_Explode : WayPointTrigger
{
    public override bool OnTrigger(WayPoint wayPoint, GameObject sender)
    {
        BombPawn bm = sender.GetComponentInChildren<BombPawn>();
        ActionController ac = sender.GetComponent<ActionController>();
        if (bm != null)
        {
            bm.Bomb();
            TaskEventData param = new TaskEventData();
            param.victim = ac;
            TaskManager.Instance.OnBombBoom(param);
        }
        return true;
    }
}
