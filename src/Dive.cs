/// <summary>
/// Randomly decides whether to dive. If it dives, it may fire a level event, makes the owner
/// invincible for 3 seconds, enters the Dive state and returns Success after duration seconds. A
/// skipped dive makes the first update return Failure.
/// </summary>
[BehaviorDesigner.Runtime.Tasks.TaskCategory("HFire")]
public class Dive : HAction
{
    public int eventID;

    private float lastFireTime;

    private float startTime = 1;
    public float duration = 4;
    public float triggerRate = 0.9f;
    private bool canTrigger = true;
    public float fireEventCdTime = 20f;

    public override void OnStart()
    {
        base.OnStart();

        // Unity's float Random.Range includes both ends, so with a triggerRate of 0.9 any roll up
        // to and including 0.9 dives, and about one run in ten is skipped.
        float rate = UnityEngine.Random.RandomRange(0f, 1f);
        if (rate > triggerRate)
        {
            canTrigger = false;
            return;
        }
        canTrigger = true;
        startTime = UnityEngine.Time.time;

        if (eventID > 0)
        {
            // lastFireTime persists across runs, and 0 means the event has never fired. With a
            // 20-second cooldown, events fire at t=30 and t=50 but not at t=45.
            if (lastFireTime == 0 || (startTime - lastFireTime >= fireEventCdTime))
            {
                lastFireTime = startTime;
                TaskLevel.Instance.FireEvent(eventID);
            }
        }

        _aiAgent.AcOwner.SetInvincible(true, 3f);
        _aiAgent.StateMech.SetNextState(AI_STATE.Dive, false);
    }

    public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
    {
        if (!canTrigger)
        {
            return BehaviorDesigner.Runtime.Tasks.TaskStatus.Failure;
        }

        if (UnityEngine.Time.time - startTime < duration)
        {
            return BehaviorDesigner.Runtime.Tasks.TaskStatus.Running;
        }
        else
        {
            return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
        }
    }
}
