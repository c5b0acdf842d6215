/// <summary>
/// Direction values from left at 0 to middle at 4, visible only within the declaring assembly.
/// </summary>
internal enum RotateType
{
    left,
    right,
    up,
    down,
    middle
}
