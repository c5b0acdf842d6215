/*
 * Plain data object holding a task mode, a task type id and up to three untyped parameters, each
 * defaulting to null.
 */
using UnityEngine;

public class SystemTaskEvent
{
    public TaskMode mode;

    public int taskTypeID;
    public object param1;
    public object param2;
    public object param3;
    public SystemTaskEvent(TaskMode mode, int type,object p1=null,object p2 = null,object p3 = null)
    {
        this.mode = mode;
        this.taskTypeID = type;
        this.param1 = p1;
        this.param2 = p2;
        this.param3 = p3;
    }
}
