/// <summary>
/// 伤害类型
/// </summary>
public enum DAMAGE_TYPE
{
    /// <summary>
    /// NONE is 0, the value of an unset damage type.
    /// </summary>
    NONE = 0,
    blood = 1,
    ice = 2,
}
