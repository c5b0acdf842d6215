// Names of the UI sound clips (Resources "Audio/UI/<name>") the pages play through UIAudioManager.
public static class UIAudioDefs
{
    /// <summary>
    /// Each value equals its constant's name and is the clip file name that UIAudioManager loads
    /// from Resources under Audio/UI. A value with no matching asset loads a null clip, and that
    /// effect then plays nothing.
    /// </summary>
    public const string Bg_Game = "Bg_Game";
    public const string Btn_Normal = "Btn_Normal";
    public const string Ef_Buy_Aide_Suc = "Ef_Buy_Aide_Suc";
    public const string Ef_Buy_TiLi = "Ef_Buy_TiLi";
    public const string Ef_PK_Match_Loading = "Ef_PK_Match_Loading";
    public const string Ef_Task_Receive = "Ef_Task_Receive";
    public const string UI_Click = "UI_Click";
    public const string UI_Click_Battle = "UI_Click_Battle";
    public const string UI_EXP_Increase = "UI_EXP_Increase";
    public const string UI_Equip = "UI_Equip";
    public const string UI_GetGem = "UI_GetGem";
    public const string UI_Getcoin = "UI_Getcoin";
    public const string UI_LOGO = "UI_LOGO";
    public const string UI_Level_Up = "UI_Level_Up";
    public const string UI_Pay_success = "UI_Pay_success";
    /// <summary>
    /// PlayEffect with single finds an already playing copy by clip.name, which is the asset's file
    /// name. So these strings also identify that copy.
    /// </summary>
    public const string UI_Popup = "UI_Popup";
    public const string UI_Pullrod = "UI_Pullrod";
    public const string UI_Score_Numed = "UI_Score_Numed";
    public const string UI_Slide = "UI_Slide";
    public const string UI_Weapon_Upgrade = "UI_Weapon_Upgrade";
    public const string UI_WinPage_Star = "UI_WinPage_Star";
    public const string huode_zuanshi = "huode_zuanshi";
}
