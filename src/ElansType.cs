/// <summary>
/// 士兵条件类型
/// </summary>
public enum ElansType
{
    /// <summary>
    /// None is 0, the value of an unset ElansType.
    /// </summary>
    None,
    Assist,
    Protecte,
    Violent
}
