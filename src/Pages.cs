/// <summary>
/// Thirty-two identifiers numbered by position, from EnterBlackList at 0 to Hero_Animation_Animator
/// at 31; for example, WinPage is 5. Because numbering is positional, inserting a member shifts
/// every later value.
/// </summary>
public enum Pages
{
    EnterBlackList,
    EnterPage,
    GameMainPage,
    LoadingPage,
    LosePage,
    WinPage,
    NewMissionPage,
    EvaluatePopPage,
    PropPage,
    StorePageLS,
    SurvivalModePage,
    WeaponDisplayPage,
    Weaponpartinfopage,
    WeaponSystemPage,
    ActivityAwardShowPage,
    ATMPage,
    EquipPopPage,
    MissionPage,
    NewAchievementsPopPage,
    PackagePopPage,
    PopTiliPage,
    Sign7PopPage,
    VideoRandomPopPage,
    VIPGameClubPage,
    Player3D,
    ItemWeight,
    SimpleAlertWidget,
    SimpleAlertWidget1,
    SimplePopView,
    TaskCell,
    UserLevelUpView,
    Hero_Animation_Animator
}
