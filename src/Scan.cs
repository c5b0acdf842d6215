/// <summary>
/// Two states: Close is 0 and the default, and Open is 1.
/// </summary>
public enum Scan
{
    Close,
    Open
}
