/*
 * Holds a table name, a list of primary-key column names and a string-to-string column map.
 */
using System.Collections.Generic;

public class DataDesc
{
    public string tableName = string.Empty;
    public List<string> primaryKeys = new List<string>();
    public Dictionary<string, string> columns = new Dictionary<string, string>();
}
