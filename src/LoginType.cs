/// <summary>
/// Login modes numbered 0 to 2, with None as the default.
/// </summary>
public enum LoginType
{
    None,
    AutoLogin,
    ManualLogin
}
