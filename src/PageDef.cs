/*
 * Maps page name strings to E_Page values through a dictionary filled once by the static
 * constructor; unknown names give E_Page.None. Only three names are registered, so the lookup
 * never returns E_Page.Weapon.
 */
using System.Collections.Generic;

public static class PageDef
{
    private static Dictionary<string, E_Page> PageInfo;

    public const string Name_MainPage = "GameMainPage";

    static PageDef()
    {
        Dictionary<string, E_Page> pageInfo = new Dictionary<string, E_Page>();
        pageInfo.Add(Name_MainPage, E_Page.Main);
        pageInfo.Add("WeaponDisplay", E_Page.WeaponDisplay);
        pageInfo.Add("WeaponSelect", E_Page.WeaponSelect);
        PageInfo = pageInfo;
    }

    public static E_Page GetPageTypeByName(string name)
    {
        // For example, "WeaponSelect" returns WeaponSelect (3), while a null name makes
        // ContainsKey throw.
        if (PageInfo.ContainsKey(name))
        {
            return PageInfo[name];
        }
        return E_Page.None;
    }

    public enum E_Page
    {
        None = 0,
        Main = 1,
        WeaponDisplay = 2,
        WeaponSelect = 3,
        Weapon = 4,
    }
}
