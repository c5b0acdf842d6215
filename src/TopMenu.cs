// The top bar of a page (currencies, settings): Init shows the player's money; big amounts are shortened ("12.3K").
using UnityEngine;
using UnityEngine.UI;

public class TopMenu : MonoBehaviour
{
    public Text goldText;
    public Text diamondText;
    public GameObject backButton;

    void OnEnable() { EventDispatcher.RegEvent(DataEventDef.Data_GoldChanged, Refresh); EventDispatcher.RegEvent(DataEventDef.Data_DiamondChanged, Refresh); }
    void OnDisable() { EventDispatcher.UnRegEvent(DataEventDef.Data_GoldChanged, Refresh); EventDispatcher.UnRegEvent(DataEventDef.Data_DiamondChanged, Refresh); }
    object[] Refresh(bool hasCallback, params object[] options) { Init(); return null; }

    public void Init()
    {
        if (UserRoleManager.Instance == null || UserRoleManager.Instance.userRoleInfo == null) return;
        var srv = UserRoleManager.Instance.userRoleInfo.srvData;
        goldText.text = Short(srv.gold);
        diamondText.text = Short(srv.diamond);
    }

    /// <summary>The top menu of the lose page: its back button sends UI_TopMenu_LosePageBackBtnClick.</summary>
    public void LosePageTopMenu()
    {
        Init();
        if (backButton != null) backButton.SetActive(true);
    }

    public void OnClickBack()
    {
        EventDispatcher.SendEvent(UIEventKeyDef.UI_TopMenu_LosePageBackBtnClick);
    }

    private static string Short(int n) { return n >= 10000 ? ConverInfo(ConvertInt(n)) : n.ToString(); }

    /// <summary>Thousands with one decimal: 12345 gives "12.3".</summary>
    public static string ConvertInt(int n)
    {
        return (System.Math.Floor(n / 100.0) / 10.0).ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string ConverInfo(string thousands)
    {
        return thousands + "K";
    }
}
