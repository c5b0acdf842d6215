/// <summary>Result codes of sqlite3_step that DBManager compares with.</summary>
public enum ESQLiteResult
{
    SQLITE_ROW = 100,
    SQLITE_DONE = 101
}
