/*
 * Holds one store-preview row linking an id to a weapon id and a colour value, filled by
 * InitWithAttributes from columns of the same names.
 */
using System;
using System.Collections.Generic;

namespace Ixvovik
{
    /// <summary>A weapon shown in the store preview.</summary>
    public class StoreWeaponPreview : SqlDataBase
    {
        public int id;
        public int weapon_id;
        public int color;

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            id = Convert.ToInt32(data["id"]);
            weapon_id = Convert.ToInt32(data["weapon_id"]);
            color = Convert.ToInt32(data["color"]);
            return this;
        }
    }
}
