/// <summary>The names of the player database's tables, which are also the names of their change events.</summary>
public static class PlayerDBTableNames
{
    public static string GetTableName(PlayerDBTableNameIndex index)
    {
        return index.ToString();
    }
}
