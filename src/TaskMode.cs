/// <summary>
/// Daily is 0 and the default value, and Main is 1.
/// </summary>
public enum TaskMode
{
    Daily,
    Main
}
