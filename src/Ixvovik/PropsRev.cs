/*
 * Holds one item-revision row with an id, a star count, a grade, a lease value and a shop flag,
 * filled by InitWithAttributes from columns of the same names.
 */
using System;
using System.Collections.Generic;

namespace Ixvovik
{
    /// <summary>One revision of an item: the star and grade it comes with.</summary>
    public class PropsRev : SqlDataBase
    {
        public int id;
        public int star;
        public int appraise;
        public int lease;
        /// <summary>
        /// Kept as an int rather than a bool, so callers compare it with a number.
        /// </summary>
        public int bIsDisableMaxAttrInShop;

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            id = Convert.ToInt32(data["id"]);
            star = Convert.ToInt32(data["star"]);
            appraise = Convert.ToInt32(data["appraise"]);
            lease = Convert.ToInt32(data["lease"]);
            bIsDisableMaxAttrInShop = Convert.ToInt32(data["bIsDisableMaxAttrInShop"]);
            return this;
        }
    }
}
