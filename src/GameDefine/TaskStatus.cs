namespace GameDefine
{
    /// <summary>
    /// Status of a system task's server data: 1 in progress, 2 complete and its award not yet taken, 3 taken.
    /// </summary>
    public enum TaskStatus
    {
        COMPLETE = 2,
    }
}
