/// <summary>
/// Holds the server request paths as public static strings, one per client action, loosely grouped
/// by area: login and account, equipment and weapons, stages, shop and recharge, friends and
/// ranking, tasks, mail and sign-in. Every value starts with '/' and carries no host, scheme or
/// query, so a full address needs a base in front of it. None of the fields is const or readonly.
/// </summary>
public class UIURLDefs{

	public static string CheckVersion = "/test";

	public static string UserLogin = "/user/login";

    public static string UserRegister = "/user/register";

    public static string GameVersionInfo = "/system/info";

    /// <summary>
    /// Differs from UserLogin only by a trailing 1, so the two are different paths.
    /// </summary>
    public static string AccountLogin = "/user/login1";

    public static string UserBind = "/user/bind";

    public static string PlayerSelect = "/player/select";

    public static string SystemSS = "/system/ss";


    /// ---------------------------------------
    public static string WeaponChange = "/equip/weapon/change";

    /// <summary>
    /// WeaponChange and WeaponSwitch are separate endpoints under /equip/weapon.
    /// </summary>
    public static string WeaponSwitch = "/equip/weapon/switch";

    public static string WeaponSell = "/weapon/sell";

    public static string WeaponLock = "/weapon/lock";

    public static string WeaponUnlock = "/weapon/unlock";

    public static string LansChange = "/equip/lansq/change";

    public static string PlayerSkin = "/player/skin";

    public static string StageStart = "/stage/start";

    public static string StageEnd = "/stage/end";

    /// <summary>
    /// Written with capitals, like UseItem and ChangeDecoration, unlike the lower-case paths around
    /// it. The casing is part of the value.
    /// </summary>
    public static string GetNetTime = "/ServerTime";

    public static string UseItem = "/useItem";

    public static string SellItem = "/item/sell";


    public static string ShopPurchase = "/shop/purchase";

    public static string ShopList = "/shop/list";

    public static string BuyEp = "/recharge/ep/buy";

    /// <summary>
    /// Despite its general name, this path is under /shop; the daily task refresh is
    /// TaskDailyRefresh.
    /// </summary>
    public static string DailyRefresh = "/shop/refresh";

    public static string Weapon_WidgetUpgrade = "/weapon/widget/upgrade";

    public static string EquipUpgrade = "/equip/upgrade";

    /// <summary>
    /// Shares the /equip/upgrade ending with EquipUpgrade but sits under /lansq, so it is a
    /// separate path.
    /// </summary>
    public static string EquipUpgradeLansq = "/lansq/equip/upgrade";

    public static string FragmentCompose = "/item/compose";


    public static string ChallengeEnd = "/challenge/end";

    public static string ChallengeStart = "/challenge/start";

    /// <summary>
    /// Player list, detail and VIP use /player while friend actions use /friend. Rankings are split
    /// into friend and zone paths.
    /// </summary>
    public static string PlayerList = "/player/list";

    public static string FriendOnline = "/friend/online";

    public static string FriendRequestHandle = "/friend/request/handle";

    public static string FriendRequest = "/friend/request";

    public static string FriendRequestList = "/friend/request/list";

    public static string PlayerDetail = "/player/detail";

    public static string FriendRemove = "/friend/remove";

    public static string PlayerVip = "/player/vip";

    public static string RankFriend = "/rank/friend";

    public static string RankZone = "/rank/zone";

    public static string FriendEp = "/friend/ep";

    public static string FriendEpSet = "/friend/ep/set";

    public static string PvpInvite = "/pvp/invite";

    public static string GvEInvite = "/gve/invite";



    public static string GoldBuy = "/recharge/gold/buy";

    public static string RechargeVerify = "/recharge/verify";

    public static string RechargeRequest = "/recharge/request";

    public static string StageRaid = "/stage/raid";

    public static string StageReset = "/stage/reset";

    public static string DailyAward = "/task/daily/award";

    public static string MainAward = "/task/main/award";

    public static string TaskDailyRefresh = "/task/daily/refresh";

    public static string MailList = "/mail/list";

    public static string MailExtract = "/mail/extract";

    /// <summary>
    /// The three sign-in paths are sign, resig and sign/acc, all under /player.
    /// </summary>
    public static string DailySign = "/player/sign";

    public static string DailyResig = "/player/resig";

    public static string DailySignAcc = "/player/sign/acc";

    public static string TaskNewbieAward = "/task/newbie/award";


    /// <summary>
    /// 发送到服务器挑战失败扣除的英雄之泪
    /// </summary>
    public static string ChallengeRevive = "/challenge/revive";

    /// <summary>
    /// 服务器通知玩家（张贴）广播公告URL
    /// </summary>
    public static string GotBroadcastMsgList = "/msg/broadcast/list";


    public static string PlayerN7Sign = "/player/n7sign";


    public static string AchiveAward = "/achive/award";

    public static string ChangeDecoration = "/changeDecoration";
}
