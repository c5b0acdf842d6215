/// <summary>The player's level, exp and accumulated diamonds, as a level's result reports them.</summary>
public class PlayerTable
{
    public int exp;
    public int level;
    public int diamond_acc;
}
