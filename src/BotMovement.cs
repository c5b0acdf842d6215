// A bot's ground movement over its NavMeshAgent, and the event timer its tasks read.
using UnityEngine;
using UnityEngine.AI;

public class BotMovement : MonoBehaviour
{
    /// <summary>
    /// Filled on first use by NavAgent.
    /// </summary>
    NavMeshAgent _nav;
    public float defaultSpeed = 3.5f;

    public NavMeshAgent NavAgent
    {
        get
        {
            // Fetched once. A NavMeshAgent is added when the object has none.
            if (_nav == null) _nav = GetComponent<NavMeshAgent>() ?? gameObject.AddComponent<NavMeshAgent>();
            return _nav;
        }
    }

    public float CurrentMoveSpeed { get { return NavAgent.speed; } }
    public float NavmeshStoppingDistance { get { return NavAgent.stoppingDistance; } set { NavAgent.stoppingDistance = value; } }

    public void SetMoveSpeed(float speed) { NavAgent.speed = speed; }
    public void SetAngleSpeed(float speed) { NavAgent.angularSpeed = speed; }

    public void MoveTo(Vector3 pos)
    {
        // Clears any pause from PauseMove, so the new destination is actually followed.
        NavAgent.isStopped = false;
        NavAgent.SetDestination(pos);
    }

    public void MoveTo(Vector3 pos, float stoppingDistance)
    {
        // The stopping distance stays set for later moves too, including IsNavAgentMoveEnd checks.
        NavAgent.stoppingDistance = stoppingDistance;
        MoveTo(pos);
    }

    /// <summary>
    /// ResetPath drops the path, while PauseMove only halts and keeps it, so ContinueMove resumes
    /// the same route.
    /// </summary>
    public void StopMove() { NavAgent.ResetPath(); }
    public void PauseMove() { NavAgent.isStopped = true; }

    public void ContinueMove(float delay)
    {
        // Invoke calls Resume by name after the delay in scaled seconds. A delay of zero or less
        // resumes at once.
        if (delay > 0f) Invoke("Resume", delay);
        else Resume();
    }

    void Resume() { NavAgent.isStopped = false; }

    public bool IsNavAgentMoveEnd()
    {
        // A pending path never counts as ended. Example: stoppingDistance 1 and remainingDistance
        // 1.04 counts as arrived, thanks to the 0.05 tolerance.
        return !NavAgent.pathPending && NavAgent.remainingDistance <= NavAgent.stoppingDistance + 0.05f;
    }
}

/// <summary>Armed by an event, it triggers once its delay has passed; a periodic timer re-arms itself when reset.</summary>
public class HEventTimer
{
    bool _armed;
    float _fireAt, _period;

    public void Start(float delay, float period = 0f)
    {
        _armed = true;
        // Time.time is scaled game time, so a paused timescale delays the trigger.
        _fireAt = Time.time + delay;
        _period = period;
    }

    public void Stop() { _armed = false; _period = 0f; }

    /// <summary>
    /// Stays true once reached, until Reset or Stop. Callers must Reset after acting on it.
    /// </summary>
    public bool IsTrigger { get { return _armed && Time.time >= _fireAt; } }

    /// <summary>
    /// True while armed, even before the delay has passed.
    /// </summary>
    public bool isWillTrigger() { return _armed; }

    public void Reset()
    {
        // The next fire time counts from the Reset call. Example: Start(2, 5) at t=10 fires at 12,
        // and a Reset at 12.3 moves it to 17.3.
        if (_period > 0f) _fireAt = Time.time + _period;
        else _armed = false;
    }
}
