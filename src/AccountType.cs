/// <summary>
/// 帐号类型
/// </summary>
public enum AccountType
{
    /// <summary>
    /// 账号系统未启动 空账号
    /// </summary>
    None = -2,
    /// <summary>
    /// 没有账号
    /// </summary>
    NoAccount = -1,
    /// <summary>
    /// 自身账号系统
    /// </summary>
    Vallalor = 0,
    /// <summary>
    /// 脸谱账号
    /// </summary>
    FaceBook = 1,
    /// <summary>
    /// 苹果游戏中心
    /// </summary>
    GameCenter = 2,
    /// <summary>
    /// 谷歌游戏中心
    /// </summary>
    GooglePlay = 3,
    /// <summary>
    /// 匿名账户
    /// </summary>
    Anonymous = 9,
    /// <summary>
    /// 设备
    /// </summary>
    Device = 10
}
