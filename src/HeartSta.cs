/// <summary>
/// Four states numbered 0 to 3, with Clam as the default value.
/// </summary>
public enum HeartSta
{
    Clam,
    Nervous,
    Panic,
    HoldBreath
}
