/// <summary>
/// Two modes: origin is 0 and the default, and sniper is 1.
/// </summary>
public enum SensitiveMode
{
    origin,
    sniper
}
