/// <summary>
/// Two modes: show is 0 and the default, and cliam is 1.
/// </summary>
public enum Sign7Mode
{
    show,
    cliam
}
