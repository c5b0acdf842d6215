/*
 * Holds one weapon definition row: names and descriptions, type and subtype ids, grade text, a
 * prefab name, chapter fields, a star cap, and firing, reload, clip, aim-skew and breath values.
 * InitWithAttributes reads each column by name and then calls AfterInit, which splits the
 * chapter_can_use text into the chapterCanUse list of ints.
 */
using System;
using System.Collections.Generic;

namespace Ixvovik
{
    /// <summary>One weapon definition.</summary>
    public class WeaponInfo : SqlDataBase
    {
        public int id;
        public string name;
        public string desc;
        public int type;
        /// <summary>
        /// ResUtil.GetWeaponPropIconByWeaponSubType uses this number as the file name of the
        /// subtype icon.
        /// </summary>
        public int s_type;
        public int u_type;
        public string type_desc;
        /// <summary>
        /// Kept as text. The string overload of ResUtil.GetWeaponColorByPropColor parses it and
        /// falls back to white when it is not a number.
        /// </summary>
        public string appraise;
        public string prefab_name;
        public int chapter_id;
        public string chaptershow;
        public int star_max;
        public int isbolt;
        public float fire;
        public float firemax;
        public float fire_speed;
        public float fire_range;
        public float reload_time;
        public float crit;
        public float penetrate;
        public float sights;
        public int clip;
        public float talclip_factor;
        public int buts_per_fire;
        public float skewing_x;
        public float skewing_y;
        public float skewing_k;
        public float breath_cd;
        public float breath_time;
        public string chapter_can_use;

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            id = Convert.ToInt32(data["id"]);
            name = Convert.ToString(data["name"]);
            desc = Convert.ToString(data["desc"]);
            type = Convert.ToInt32(data["type"]);
            s_type = Convert.ToInt32(data["s_type"]);
            u_type = Convert.ToInt32(data["u_type"]);
            type_desc = Convert.ToString(data["type_desc"]);
            appraise = Convert.ToString(data["appraise"]);
            prefab_name = Convert.ToString(data["prefab_name"]);
            chapter_id = Convert.ToInt32(data["chapter_id"]);
            chaptershow = Convert.ToString(data["chaptershow"]);
            star_max = Convert.ToInt32(data["star_max"]);
            isbolt = Convert.ToInt32(data["isbolt"]);
            fire = Convert.ToSingle(data["fire"]);
            firemax = Convert.ToSingle(data["firemax"]);
            fire_speed = Convert.ToSingle(data["fire_speed"]);
            fire_range = Convert.ToSingle(data["fire_range"]);
            reload_time = Convert.ToSingle(data["reload_time"]);
            crit = Convert.ToSingle(data["crit"]);
            penetrate = Convert.ToSingle(data["penetrate"]);
            sights = Convert.ToSingle(data["sights"]);
            clip = Convert.ToInt32(data["clip"]);
            talclip_factor = Convert.ToSingle(data["talclip_factor"]);
            buts_per_fire = Convert.ToInt32(data["buts_per_fire"]);
            skewing_x = Convert.ToSingle(data["skewing_x"]);
            skewing_y = Convert.ToSingle(data["skewing_y"]);
            skewing_k = Convert.ToSingle(data["skewing_k"]);
            breath_cd = Convert.ToSingle(data["breath_cd"]);
            breath_time = Convert.ToSingle(data["breath_time"]);
            chapter_can_use = Convert.ToString(data["chapter_can_use"]);
            // Runs after chapter_can_use is assigned, since AfterInit splits that field.
            AfterInit();
            return this;
        }

        /// <summary>
        /// By declaration order, None is 0, Sniper 1, Rifle 2, Shotgun 3 and Pistol 4.
        /// </summary>
        public enum E_SubType
        {
            None,
            Sniper,
            Rifle,
            Shotgun,
            Pistol
        }

        /// <summary>The chapters where the weapon can be used, from chapter_can_use ("1;2;3").</summary>
        public List<int> chapterCanUse = new List<int>();

        void AfterInit()
        {
            // Clearing first keeps a re-initialised object from carrying the chapters of its
            // earlier row.
            chapterCanUse.Clear();
            // RemoveEmptyEntries skips doubled or trailing separators, so "1;;3;" gives [1, 3],
            // and empty text gives an empty list.
            foreach (string s in chapter_can_use.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Spaces around a number still parse, so "1; 2" works. Any other non-digit text
                // makes Convert throw a FormatException, which stops the row's initialisation.
                chapterCanUse.Add(Convert.ToInt32(s));
            }
        }
    }
}
