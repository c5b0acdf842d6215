/// <summary>
/// 元素对齐方式
/// </summary>
public enum CellAlign {
    /// <summary>
    /// Implicit values 0, 1, 2 follow member order.
    /// </summary>
    LeftOrTop,//    左或上
    Center,//    居中
    RightOrBot,// 右或下
}
