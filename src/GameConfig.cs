/// <summary>
/// Holds the game name, version and resource version as plain public strings.
/// </summary>
public class GameConfig
{
    public string gameName;
    public string version;
    public string resVersion;
}
