/// <summary>
/// Slot states None 0, Exist 1, Add 2 and Lock 3, with None as the default.
/// </summary>
public enum SlotState
{
    None,
    Exist,
    Add,
    Lock
}
