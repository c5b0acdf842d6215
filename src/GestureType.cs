/// <summary>
/// Sender is 0 and so the default, Roger is 1, Look is 2.
/// </summary>
public enum GestureType
{
    Sender,
    Roger,
    Look,
}
