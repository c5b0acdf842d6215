/*
 * Pauses a helicopter's movement at this way point, and Update resumes it once stayTime seconds
 * have passed.
 */
using UnityEngine;
using Ixvovik;

//直升机路径点驻留
public class WayPointTrigger_StayAwhile_Helicopter : WayPointTrigger
{
    //驻留时间
    public float stayTime = 10;

    private float startTime;
    private bool startStay;

    private HelicopterMoveAgent moveAgent;

    public override bool OnTrigger(WayPoint wayPoint, GameObject sender)
    {
        moveAgent = sender.GetComponent<HelicopterMoveAgent>();

        moveAgent.Pause();
        startTime = Time.time;
        startStay = true;
        return true;
    }

    protected override void Update()
    {
        // startStay is cleared after resuming, so Resume runs once per trigger.
        if (startStay && (Time.time - startTime >= stayTime))
        {
            moveAgent.Resume();
            startStay = false;
        }
    }
}
