/// <summary>
/// 绑定类型
/// </summary>
public enum BindType
{
    /// <summary>
    /// 默认
    /// </summary>
    None = 0,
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
}
