/// <summary>
/// Item operations numbered 0 to 2, with Init as the default.
/// </summary>
public enum ItemOpType
{
    Init,
    Pickup,
    Consume
}
