/// <summary>
/// Two load origins, with LoginLoad as 0 and the default.
/// </summary>
public enum LoadType
{
    LoginLoad,
    ManualLoad
}
