/*
 * Base class for waypoint triggers: subclasses override these empty virtual hooks, and OnTrigger
 * returns true unless a subclass overrides it.
 */
using UnityEngine;

/// <summary>
/// 路点触发器
/// </summary>
public abstract class WayPointTrigger : MonoBehaviour
{
	protected virtual void Awake()
	{
	}

	protected virtual void Update()
	{
	}

	public virtual bool OnTrigger(WayPoint wayPoint, GameObject sender)
	{
		return true;
	}

    public virtual void OnLevelEvent(int eventID)
    {
    }
}
