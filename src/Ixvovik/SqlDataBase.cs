using System.Collections.Generic;

namespace Ixvovik
{
    /// <summary>Base of every table row: DAO&lt;T&gt; fills a new row from one result row (column name to value).</summary>
    public abstract class SqlDataBase
    {
        public abstract SqlDataBase InitWithAttributes(Dictionary<string, object> data);
    }
}
