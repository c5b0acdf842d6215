/*
 * Holds one bunker row as integer fields, filled by InitWithAttributes from a query row keyed by
 * column name.
 */
using System;
using System.Collections.Generic;

namespace Ixvovik
{
    /// <summary>Bunker and barrel hit points of a bunker level.</summary>
    public class BunkerConfig : SqlDataBase
    {
        public int id;
        public int iPlayerBunkerHP;
        public int iEnemyBunkerHP;
        public int iBarrelHP;
        public int iBarrelDemage;

        /// <summary>
        /// Each named column must be present or the dictionary lookup throws; a null cell converts
        /// to 0, and the filled object is returned.
        /// </summary>
        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            id = Convert.ToInt32(data["id"]);
            iPlayerBunkerHP = Convert.ToInt32(data["iPlayerBunkerHP"]);
            iEnemyBunkerHP = Convert.ToInt32(data["iEnemyBunkerHP"]);
            iBarrelHP = Convert.ToInt32(data["iBarrelHP"]);
            iBarrelDemage = Convert.ToInt32(data["iBarrelDemage"]);
            return this;
        }
    }
}
