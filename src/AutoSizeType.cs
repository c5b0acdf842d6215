/// <summary>
/// 自动尺寸类型
/// </summary>
public enum AutoSizeType
{
    /// <summary>
    /// Explicit values; changing them changes any stored or serialized setting.
    /// </summary>
    AutoWidth = 0,
    AutoHeight = 1,
}
