/// <summary>
/// Response outcomes numbered 0 to 2, where Success is 0 and the default.
/// </summary>
public enum ResponseType
{
    Success,
    LogicError,
    SystemError
}
