/// <summary>
/// Seat choices AUTO 0, LEFT 1 and RIGHT 2, with AUTO as the default.
/// </summary>
public enum SeatType
{
    AUTO,
    LEFT,
    RIGHT
}
