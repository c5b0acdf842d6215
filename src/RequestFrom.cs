/// <summary>
/// Two request sources: CloseUp is 0 and the default, and Http is 1.
/// </summary>
public enum RequestFrom
{
    CloseUp,
    Http
}
