/*
 * Holds one id-to-count row, filled by InitWithAttributes from a query row; a null count cell
 * converts to 0, and the object itself is returned.
 */
using System;
using System.Collections.Generic;

namespace Ixvovik
{
    /// <summary>The number of fragments that make an item.</summary>
    public class FragmentCompose : SqlDataBase
    {
        public int id;
        public int count;

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            id = Convert.ToInt32(data["id"]);
            count = Convert.ToInt32(data["count"]);
            return this;
        }
    }
}
