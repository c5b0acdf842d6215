/// <summary>
/// NoType 0 through LockType_VIP 4, with NoType as the default.
/// </summary>
public enum UnLockType
{
    NoType,
    LockType_Stage,
    LockType_Achievement,
    LockType_Task,
    LockType_VIP
}
