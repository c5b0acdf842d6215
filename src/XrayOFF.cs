/// <summary>
/// Close is 0 and the default value, and Open is 1.
/// </summary>
public enum XrayOFF
{
    Close,
    Open
}
