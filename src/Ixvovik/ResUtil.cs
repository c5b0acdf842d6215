/*
 * Turns item data, ids and quality numbers into sprites, materials, colours and star strings for
 * the UI. The sprite look-ups share Icon, which builds a Resources path from a folder and a name.
 * The quality colours share one five-colour palette: GetColorByPropColor matches by threshold, and
 * the weapon, line and star variants index the palette by a number from 1 to 5.
 */
using UnityEngine;

namespace Ixvovik
{
    // Icon, colour and material look-ups of the UI: sprites and materials load by path from Resources (placeholders
    // here); colours follow an item's quality (PropColor 1 white, 2 green, 3 blue, 6 purple, 10 orange).
    public static class ResUtil
    {
        public enum CommonPathType { up_bar, frame_photo_and_equip }

        const string Icons = "Textures/Icons/";
        static readonly Color White = new Color(0.9f, 0.9f, 0.9f), Green = new Color(0.3f, 0.85f, 0.3f),
            Blue = new Color(0.25f, 0.6f, 1f), Purple = new Color(0.7f, 0.35f, 0.95f), Orange = new Color(1f, 0.6f, 0.1f);

        /// <summary>
        /// The name is concatenated as text, so an int becomes its digits and an enum its member
        /// name. GetAvatarLargeById(12) loads Textures/Icons/AvatarLarge/12, and Resources.Load
        /// returns null when nothing is at that path.
        /// </summary>
        static Sprite Icon(string folder, object name)
        {
            return Resources.Load<Sprite>(Icons + folder + "/" + name);
        }

        /// <summary>
        /// The enum's name becomes a folder, so up_bar gives Textures/Common/up_bar/.
        /// </summary>
        public static string GetCommonPath(CommonPathType type)
        {
            return "Textures/Common/" + type + "/";
        }

        public static Sprite GetItemBigIconById(string icon) { return Icon("ItemBig", icon); }
        public static Sprite GetPropIconByIconName(string icon) { return GetPropIconByIconName(icon, false, false); }
        public static Sprite GetPropIconByIconName(string icon, bool big) { return GetPropIconByIconName(icon, big, false); }
        /// <summary>
        /// special is checked before big, so when both are true PropSpecial still wins.
        /// </summary>
        public static Sprite GetPropIconByIconName(string icon, bool big, bool special) { return Icon(special ? "PropSpecial" : big ? "PropBig" : "Prop", icon); }
        public static Sprite GetBigPropIconByProp(Props prop) { return GetBigPropIconByProp(prop, false); }
        public static Sprite GetBigPropIconByProp(Props prop, bool isWeapon) { return prop == null ? null : Icon(isWeapon ? "WeaponBig" : "PropBig", prop.icon); }
        public static Sprite GetBigPropIconByPropId(int id) { return GetBigPropIconByProp(DAO<Props>.GetById(id)); }
        public static Sprite GetSmallPropIconByProp(Props prop) { return prop == null ? null : Icon("Prop", prop.icon); }
        public static Sprite GetAchievementIcon(string icon) { return Icon("Achievement", icon); }
        public static Sprite GetEquipIcon(string icon) { return Icon("Equip", icon); }
        public static Sprite GetAvatarLargeById(int id) { return Icon("AvatarLarge", id); }
        public static Sprite GetLansLargeById(int id) { return Icon("LansLarge", id); }
        public static Sprite GetLansSmallById(int id) { return Icon("LansSmall", id); }
        public static Sprite GetLansSkillById(int id) { return Icon("LansSkill", id); }
        public static Sprite GetGradeIcon(int rank) { return Icon("Grade", rank); }
        public static Sprite GetWeaponSmallIconById(int id) { return Icon("WeaponSmall", id); }
        public static Sprite GetWeaponTypeSign(int type) { return Icon("WeaponType", type); }
        public static Sprite Store_GetIconByGroup(string group) { return Icon("Store", group); }
        public static Sprite GetMoneyIconByType(int priceType) { return GetMoneyIconByType((PriceType)priceType); }
        /// <summary>
        /// The file is named after the PriceType member. An int passed through the overload above
        /// that the enum does not define becomes plain digits instead.
        /// </summary>
        public static Sprite GetMoneyIconByType(PriceType type) { return Icon("Money", type); }

        public static Sprite GetWeaponPropIconByWeaponSubType(WeaponSkillData weapon, bool big)
        {
            // A null weapon or one without weaponInfo gives null; otherwise the file name is the
            // s_type number.
            return weapon == null || weapon.weaponInfo == null ? null : Icon(big ? "WeaponSubTypeBig" : "WeaponSubType", weapon.weaponInfo.s_type);
        }

        public static Color GetColorByPropColor(int color)
        {
            // Thresholds run from the highest down, so values between the named ones round down: 7
            // to 9 give purple, 3 to 5 blue, 2 green, and 1, 0 or a negative value white.
            if (color >= (int)PropColor.Orange) return Orange;
            if (color >= (int)PropColor.Purple) return Purple;
            if (color >= (int)PropColor.Blue) return Blue;
            return color == (int)PropColor.Green ? Green : White;
        }

        // Weapon quality (appraise) counts 1 to 5: white, green, blue, purple, orange.
        public static Color GetWeaponColorByPropColor(int appraise)
        {
            Color[] colors = { White, Green, Blue, Purple, Orange };
            // Clamp keeps the index in range: 3 gives index 2, blue; 0 or less gives white, and 6
            // or more gives orange.
            return colors[Mathf.Clamp(appraise, 1, colors.Length) - 1];
        }

        // The same from the quality as a weapon's text carries it (WeaponData.appraise).
        public static Color GetWeaponColorByPropColor(string appraise)
        {
            int n;
            // On a failed parse, including null or empty text, n stays 0 and the result is white.
            int.TryParse(appraise, out n);
            return GetWeaponColorByPropColor(n);
        }

        // The thin frame line: the quality colour, darker.
        public static Color GetLineColorByPropColor(int appraise)
        {
            Color c = GetWeaponColorByPropColor(appraise);
            // Each colour channel is scaled by 0.7 and alpha is kept, so blue (0.25, 0.6, 1)
            // becomes (0.175, 0.42, 0.7).
            return new Color(c.r * 0.7f, c.g * 0.7f, c.b * 0.7f, c.a);
        }

        public static Color GetColorByStarLv(int star)
        {
            return GetWeaponColorByPropColor(star);
        }

        public static string static_SwitchStar(int star)
        {
            // A star count of 3 gives three ★ characters; zero or a negative count gives an empty
            // string.
            return new string('★', Mathf.Max(0, star));
        }

        public static Material GetOneMatByModles(string path, int index)
        {
            // The index is appended without a separator, so path Mat/Gun with index 2 loads
            // Mat/Gun2.
            return Resources.Load<Material>(path + index);
        }

        // One of the materials path1..pathN at random.
        public static Material GetRandomMatByModles(string path, int count)
        {
            // The int form of Random.Range excludes its upper bound, so the +1 makes count itself
            // reachable. A count of 3 picks 1, 2 or 3, and a count of 0 or less always picks 1.
            return GetOneMatByModles(path, Random.Range(1, Mathf.Max(1, count) + 1));
        }
    }
}
