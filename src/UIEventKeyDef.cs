/// <summary>
/// Holds the string keys for UI events as public static fields, grouped into regions by page or
/// feature. Code that raises a UI event and code that listens for it can share one of these fields
/// instead of a literal. None of the fields is const or readonly. In all but four keys the value
/// repeats the field name exactly; UI_MONEY_REFRESH, UI_DAILY_SIGN, UI_TOTAL_SIGN and
/// UI_ANNOUNCE_CLICK hold mixed-case values that differ from their names. The last region holds
/// keys that have no comment of their own, including one with a Data_ prefix.
/// </summary>
public class UIEventKeyDef
{
    #region UIMAIN EVENT

    public static string UI_GameMianPage_RefreshUI = "UI_GameMianPage_RefreshUI"; /*数据刷新事件，刷新UI*/

    public static string UI_Chat_Move = "UI_Chat_Move";/*公众聊天移动事件*/


    public static string UI_Chapter_Change = "UI_Chapter_Change";/*关卡章节切换事件*/

    public static string UI_BossLevel_Change = "UI_BossLevel_Change";/*Boss最新章节，关卡改变事件*/


    #endregion

    #region OnceStoryLevelPassPage

    /// <summary>
    /// Shares its suffix with UI_SLP_ChapterChangeAniCompleted but not its prefix, so the two
    /// values are different strings and separate keys.
    /// </summary>
    public static string UI_OSSLP_ChapterChangeAniCompleted = "UI_OSSLP_ChapterChangeAniCompleted";/*章节界面的动画播放完毕*/

    #endregion

    #region ChangeWeaponPage

    public static string UI_ChangeWeapon_info = "UI_ChangeWeapon_info";

    #endregion

    #region ChangeWeaponExchangeComponentPage

    public static string UI_CWE_WeaponSelected = "UI_CWE_WeaponSelected";/*主武器选中事件*/

    public static string UI_CWE_SubWeaponSelected = "UI_CWE_SubWeaponSelected";/*子武器选中事件*/

    public static string UI_CWE_ChangeSecondWeapon = "UI_CWE_ChangeSecondWeapon";

    #endregion

    #region LoginPath

    /// <summary>
    /// The three login-path keys are for verification success, server selection and user login, and
    /// each is its own string.
    /// </summary>
    public static string UI_EP_NormalLoginSucc = "UI_EP_NormalLoginSucc";/*正常登陆验证成功，显示登陆按钮*/

    public static string UI_EP_ServerSelected = "UI_EP_ServerSelected";/*选择服务器*/

    public static string UI_EP_VallalorLogin = "UI_EP_VallalorLogin";/*用户登录*/

    #endregion

    #region SelectLevelPage

    public static string UI_SLP_ChapterChanging = "UI_SLP_ChapterChanging";/*章节正在切换事件*/

    public static string UI_SLP_ChapterChangeAniCompleted = "UI_SLP_ChapterChangeAniCompleted";/*章节界面的动画播放完毕*/

    public static string UI_SLP_ChapterChanged = "UI_SLP_ChapterChanged";/*章节切换完毕事件*/

    public static string UI_SLP_LevelSelected = "UI_SLP_LevelSelected";/*关卡选中事件*/

    public static string UI_SLP_ChapterTypeChanged = "UI_SLP_ChapterTypeChanged";/*欢迎界面切换*/

    #endregion

    #region StoreParentPage

    public static string UI_SPPP_SellSuccess = "UI_SPPP_SellSuccess";/*出售成功*/

    #endregion

    #region ChangeEquipPartParentPage

    public static string UI_CEPP_ExchangeWeaponSelected = "UI_CEPP_ExchangeWeaponSelected";/*交换武器选中事件*/

    public static string UI_CEPP_ComponentTypeChanged = "UI_CEPP_ComponentTypeChanged";/*部件类型改变事件*/

    public static string UI_CEPP_ExchangeWeaponCompleted = "UI_CEPP_ExchangeWeaponCompleted";/*交换武器完成事件*/

    #endregion

    #region WeaponInfoSubPage

    public static string UI_WIS_ItemSelected = "UI_WIS_ItemSelected";/*选中道具事件*/

    #endregion

    #region ManyRewardPage

    public static string UI_MRP_Refresh = "UI_MRP_Refresh";/*刷新界面*/
    #endregion

    #region SubPage

    public static string UI_SP_SubPageParamChanged = "UI_SP_SubPageParamChanged";/*子页面参数变化*/

    #endregion

    #region Mystery

    /// <summary>
    /// One key serves both the single and the ten-item purchase, so the count has to travel with
    /// the event and not in the key.
    /// </summary>
    public static string UI_SP_FineWeapon_Buy_OneOrTen = "UI_SP_FineWeapon_Buy_OneOrTen";//神秘商店购买精良武器购买1或10事件

    /// <summary>
    /// This is a different string from the purchase request key above, so the result of the draw
    /// can be handled apart from the request.
    /// </summary>
    public static string UI_SP_FineWeapon_Buy_OneOrTen_Succ = "UI_SP_FineWeapon_Buy_OneOrTen_Succ";//神秘商店购买精良武器1或10个成功，抽取

    public static string UI_SP_StoreItemSoldOut = "UI_SP_StoreItemSoldOut";//神秘商店道具售罄事件

    #endregion

    #region DailyGoods

    public static string UI_SP_DailyGoodsEmpty = "UI_SP_DailyGoodsEmpty";//每日商品售罄事件

    public static string UI_SP_DailyGoodsRefresh = "UI_SP_DailyGoodsRefresh";//每日商品时间到刷新事件

    public static string UI_SP_BuyGoods = "UI_SP_BuyGoods";//购买商品事件

    /// <summary>
    /// The value is "UI_Money_Refresh", not the field name, so a hand-written literal must use that
    /// casing.
    /// </summary>
    public static string UI_MONEY_REFRESH = "UI_Money_Refresh";//更新金钱显示

    #endregion

    #region RemainTime

    /// <summary>
    /// This region name, RemainTime, appears again further down. Regions only group source text and
    /// have no effect on the compiled keys.
    /// </summary>
    public static string UI_Item_Click = "UI_Item_Click";

    #endregion

    #region Activity Page

    /// <summary>
    /// Both sign-in values end in a lowercase "sign", unlike their upper-case field names.
    /// </summary>
    public static string UI_DAILY_SIGN = "UI_Daily_sign";//签到
    public static string UI_TOTAL_SIGN = "UI_Total_sign";//累计签到

    #endregion

    #region Announce Page

    /// <summary>
    /// The value "UI_Announce_Click" uses different casing from the field name.
    /// </summary>
    public static string UI_ANNOUNCE_CLICK = "UI_Announce_Click";//当点击公告时，公告图标消失

    #endregion

    #region PopPage

    public static string UI_MP_PopPage_Close = "UI_MP_PopPage_Close";//通过ESC按键等事件关闭弹窗事件

    #endregion

    #region ShopGetWeaponPage

    public static string UI_SGWPP_ShowWeaponEnd = "UI_SGWPP_ShowWeaponEnd";//动态武器展示结束

    #endregion

    #region GamePage Layer

    /// <summary>
    /// This back-button key is a separate string from UI_MP_PopPage_Close and UI_TMW_ClickBack,
    /// which cover closing pop-ups and a back click on their own pages.
    /// </summary>
    public static string UI_Click_Back_Key = "UI_Click_Back_Key";//返回按钮触发事件

    public static string UI_Show_nav_arrow = "UI_Show_nav_arrow";//显示提示小箭头

    public static string UI_PopPage_Destory = "UI_PopPage_Destory";//系统设置及物品道具等界面,接入导航系统

    #endregion  

    #region AchivePage

    public static string UI_DAW_AchiveAward = "UI_DAW_AchiveAward";//点击成就奖励

    public static string UI_DAW_AchiveAward_Close = "UI_DAW_AchiveAward_Close";//关闭成就奖励获得界面
    #endregion

    #region ShopPage

    public static string UI_TMW_ClickBack = "UI_TMW_ClickBack";//临时按钮点击返回事件

    #endregion

    #region WeaponNewSystem

    public static string UI_WeaponSystem_OnWeaponbtnClick = "UI_WeaponSystem_OnWeaponbtnClick";//武器系统页点击武器图标事件
    /// <summary>
    /// The weapon icon background and the switch ring background get two separate keys, so each can
    /// be raised without the other.
    /// </summary>
    public static string UI_WeaponBg = "UI_WeaponBg"; //武器系统界面,武器图标背景控制事件
    public static string UI_ChangeWeaponBg = "UI_ChangeWeaponBg"; //武器系统界面,武器切换圈背景控制事件

    #endregion

    #region WeaponPage & UpLevelPage

    public static string UI_WeaponPartInfoUpgrade = "UI_WeaponPartInfoUpgrade";//升级成功后，部件增加

    #endregion

    #region DailyTaskParentPage

    public static string UI_DailyTask_Red = "UI_DailyTask_Red";//红点事件

    #endregion

    #region RemainTime

    /// <summary>
    /// The countdown keys split a general timer, an upgrade timer, the upgrade's completion and an
    /// advert timer into four strings, so each can be listened for alone.
    /// </summary>
    public static string UI_Time_Show = "UI_Time_Show";//时间倒计时

    public static string UI_Upgrade_Time_Show = "UI_Upgrade_Time_Show";//升级状态时间倒计时

    public static string UI_Upgrade_TimeComplete_Show = "UI_Upgrade_TimeComplete_Show";//升级倒计时到达

    public static string UI_Advertising_Time_Show = "UI_Advertising_Time_Show";//广告倒计时

    public static string UI_Setting_Login = "UI_Setting_Login";//切换账号

    #endregion

    #region DiaplayWeaponPage

    public static string UI_DisplayWeapon_Refresh = "UI_DisplayWeapon_Refresh";//武器展示界面刷新时间

    #endregion

    #region used without a definition

    /// <summary>
    /// Carries a Data_ prefix though it sits in the UI key class; DataEventDef holds no key with
    /// this value.
    /// </summary>
    public static string Data_Weapon_Unlock_Change = "Data_Weapon_Unlock_Change";
    public static string UI_ATM_CountDownUpdate = "UI_ATM_CountDownUpdate";
    public static string UI_BUY_WEAPON_SUCCESS = "UI_BUY_WEAPON_SUCCESS";
    public static string UI_DisplayWeapon_DeleteVideobtn = "UI_DisplayWeapon_DeleteVideobtn";
    public static string UI_EP_ChangeTime = "UI_EP_ChangeTime";
    public static string UI_LosePage_GoLoseWeaponSystem = "UI_LosePage_GoLoseWeaponSystem";
    public static string UI_LosePage_RefreshLoseWeaponSystemPage = "UI_LosePage_RefreshLoseWeaponSystemPage";
    /// <summary>
    /// The UnRegEvent suffix is part of the key string itself. It names a separate event from the
    /// refresh key above it and is not an unregistration call.
    /// </summary>
    public static string UI_LosePage_RefreshLoseWeaponSystemPageUnRegEvent = "UI_LosePage_RefreshLoseWeaponSystemPageUnRegEvent";
    /// <summary>
    /// The survival-mode keys form sets per panel (blacklist, double kill, reward mode, ultimate
    /// reward, master mission) of click, show-state and close keys, and some panels also have a
    /// progress refresh.
    /// </summary>
    public static string UI_SurvivalModePage_BlackListClose = "UI_SurvivalModePage_BlackListClose";
    public static string UI_SurvivalModePage_BlackListCtrlEnter = "UI_SurvivalModePage_BlackListCtrlEnter";
    public static string UI_SurvivalModePage_BlackListIsShow = "UI_SurvivalModePage_BlackListIsShow";
    public static string UI_SurvivalModePage_BlackListRefreshProgress = "UI_SurvivalModePage_BlackListRefreshProgress";
    public static string UI_SurvivalModePage_ClickBlackListEvent = "UI_SurvivalModePage_ClickBlackListEvent";
    public static string UI_SurvivalModePage_ClickDoubleKillEvent = "UI_SurvivalModePage_ClickDoubleKillEvent";
    public static string UI_SurvivalModePage_ClickRewardModelEvent = "UI_SurvivalModePage_ClickRewardModelEvent";
    public static string UI_SurvivalModePage_ClickUltimateRewardEvent = "UI_SurvivalModePage_ClickUltimateRewardEvent";
    public static string UI_SurvivalModePage_CloseMoUltimateReward = "UI_SurvivalModePage_CloseMoUltimateReward";
    public static string UI_SurvivalModePage_MasterMissionModeClose = "UI_SurvivalModePage_MasterMissionModeClose";
    public static string UI_SurvivalModePage_MasterMissionModeOpen = "UI_SurvivalModePage_MasterMissionModeOpen";
    public static string UI_SurvivalModePage_MasterMissionModeRefreshProgress = "UI_SurvivalModePage_MasterMissionModeRefreshProgress";
    public static string UI_SurvivalModePage_MoDoubleKillIsShow = "UI_SurvivalModePage_MoDoubleKillIsShow";
    public static string UI_SurvivalModePage_MoDoubleKill_CloseClick = "UI_SurvivalModePage_MoDoubleKill_CloseClick";
    public static string UI_SurvivalModePage_MoUltimateRewardIsShow = "UI_SurvivalModePage_MoUltimateRewardIsShow";
    public static string UI_SurvivalModePage_RewardModeClose = "UI_SurvivalModePage_RewardModeClose";
    public static string UI_SurvivalModePage_RewardModeIsShow = "UI_SurvivalModePage_RewardModeIsShow";
    public static string UI_TopMenu_LosePageBackBtnClick = "UI_TopMenu_LosePageBackBtnClick";
    public static string UI_WeaponSystem_OnWeaponHave = "UI_WeaponSystem_OnWeaponHave";
    public static string UI_WinPage_ATM_Refreh = "UI_WinPage_ATM_Refreh";

    #endregion
}
