/// <summary>
/// Only two members: Sender is 0 and so the default, Roger is 1.
/// </summary>
public enum GestureType
{
    Sender,
    Roger,
}
