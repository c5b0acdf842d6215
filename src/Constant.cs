/*
 * Collects shared constants: table names used both to build queries and as tbl values in sync
 * entries, numeric type codes for goods, achievements, awards and ads, name keys for value
 * changes, and asset path prefixes. Everything is static readonly or const, so other code reads
 * the values directly, and a table name must match both the local database and any saved sync data
 * that uses it.
 */
using UnityEngine;
using System;

public class Constant
{
    #region 数据连表   

    /// <summary>
    /// Renaming any of these strings changes both the queried table and the tbl value written into
    /// saves.
    /// </summary>
    public static readonly string tbl_player_weapon = "player_weapon"; //玩家拥有武器
    public static readonly string tbl_player = "player";//玩家
    public static readonly string tbl_player_money = "player_money"; // 玩家金融
    public static readonly string tbl_player_challenge = "player_challenge";//玩家挑战副本
    public static readonly string tbl_player_consumable = "player_consumable";//玩家物品
    public static readonly string tbl_player_decoration = "player_decoration";// 玩家拥有套装
    public static readonly string tbl_player_main_task = "player_main_task";//玩家任务
    public static readonly string tbl_player_achivement = "player_achivement"; // 玩家成就
    public static readonly string tbl_player_force = "player_force";//玩家能量
    public static readonly string tbl_player_skill = "player_skill";//玩家技能
    public static readonly string tbl_player_friend = "player_friend";//玩家好友
    public static readonly string tbl_player_lansq = "player_lansq";//玩家佣兵
    public static readonly string tbl_player_lansq_force = "player_lansq_force";//佣兵能量
    public static readonly string tbl_player_team = "player_team"; //玩家队伍
    public static readonly string tbl_player_module_status = "player_module_status";//玩家模式
    public static readonly string tbl_user = "user";//用户
    public static readonly string tbl_player_fragment = "player_fragment";//玩家碎片
    public static readonly string tbl_player_material = "player_material";  //玩家材料
    /// <summary>
    /// The field name differs from the value: tbl_stage_level holds player_stage_level.
    /// </summary>
    public static readonly string tbl_stage_level = "player_stage_level"; //关卡
    /// <summary>
    /// tbl_gve_level holds player_gve_stage.
    /// </summary>
    public static readonly string tbl_gve_level = "player_gve_stage"; //怪物攻城关卡
    public static readonly string tbl_player_pvp_rank="player_pvp_rank";//玩家PVP段位

	/// <summary>
	/// Static readonly rather than const, so other assemblies read the value at run time instead of
	/// having it copied in at compile time.
	/// </summary>
	public static readonly int goldFactor = 2;

    public static readonly string tbl_player_daily_task = "player_daily_task";//玩家每日任务
    /// <summary>
    /// The value spells puchase without the r while the field says purchase; the string value is
    /// what the database sees.
    /// </summary>
    public static readonly string tbl_player_purchaseLimit_record = "player_puchase_limit_record";//玩家限购次数
    public static readonly string tbl_multiple_level = "player_multiple_stage"; // player's multiple-hit stage records (T_PlayerMultipleStage)
    #endregion

    #region 商品类型
    public static readonly int random_widget = 20; //随机配件
    public static readonly int random_equipment = 21;//随机装备
    public static readonly int random_weapon_from_lootItem = 22; // 战利品中随机一个武器
    public static readonly int levelMoudle = 2;//解除玩法限制模式
    public static readonly int decoration = 8;//装饰品
    /// <summary>
    /// update is 0 and insert is 1, so a default moduleDbStatus value is update.
    /// </summary>
    public enum moduleDbStatus { update = 0, insert = 1 };//模式数据库表状态
    #endregion
    #region 成就类型

    public static readonly int achieve_bless = 4; // 寄语
    public static readonly int achieve_weapon_collect_num = 2;//收集武器数量
    public static readonly int achieve_challenge_score = 6; // 战术演练得分
    public static readonly int achieve_actor_level = 7; // 角色等级
    public static readonly int achieve_lans_level =8;//  英雄等级
    public static readonly int achieve_weapon_level = 9; // 武器最大等级
    public static readonly int achieve_to_challenge_level = 10; // 到达第几关战术演练
    public static readonly int achieve_to_pve_level = 11; // 到达第几关猎魔模式
    public static readonly int achieve_headshot = 13; // 爆头
    public static readonly int achieve_kill_enemy = 14; // 击杀怪物
    public static readonly int achieve_collect_decoration = 15; // 收集装饰品
    public static readonly int achieve_view_ads = 16; // 观看广告

    /// <summary>
    /// No initializer, so the value is 0, the default for int.
    /// </summary>
    public static readonly int achieve_unlock;  //解锁成就 每日任务

    public static readonly int achieve_proceed=  1; // 进度中
    public static readonly int achieve_finish =   2; // 完成 领取
    public static readonly int achieve_award =   3; // 领取

    #endregion

    #region  数值id

    //名字
    public static readonly String addGold = "addGold";
    public static readonly String addDiamond = "addDiamond";
    public static readonly String addEp = "addEp";

    #endregion

    #region 商品类型
    /// <summary>
    /// const, unlike the readonly fields above, so the value is copied into callers at compile time
    /// and can be used in enum initializers and switch cases.
    /// </summary>
    public const int masterWeapon = 1;//武器
    public const int skillWeapon=12;//异化武器
    public const int lansquenet = 2;
    public const int consumeType = 3;
    /// <summary>
    /// Skill takes its value from skillWeapon, so (int)PropTypes.Skill gives 12.
    /// </summary>
    public enum PropTypes { Skill = skillWeapon }   // Props.type of skill weapons
    /// <summary>
    /// PACKAGE takes its value from consumeType, so changing consumeType also moves this enum value
    /// to match.
    /// </summary>
    public enum MaterialType { PACKAGE = consumeType }   // gift packages are consumables (Props.type 3)
    public enum MaterialSubType { OFFER_PACKAGE = 1, DAILY_MENU = 2 }   // Props.sub_type of packages that open loot
    public enum EModuleType { EMT_NEW_BIE_SIGN = 1 }   // player_module_status type of the 7-day newbie sign-in (Sign7PopPage reads type 1)
    #endregion

    public static readonly int storeType = 1;

    #region 奖励类型
    public static readonly int awardTye = 7;

    /// <summary>
    /// These codes share numbers with the goods codes above (22 appears in both lists), so the
    /// field, not the number, tells which list a code belongs to.
    /// </summary>
    public const int propAwardType=22;  //随机道具类型
    public const int propStarType=23;  //道具星级随机类型
    #endregion

    #region  广告
    public static readonly int Atm = 305;
    public static readonly int Advertisement = 310;
    #endregion

    #region 全局常量
    /// <summary>
    /// Both fields have no initializer, so both read as 0.
    /// </summary>
    public static readonly int playerMinLevelChallenge; // 演练模式需要等级
    public static readonly int defultLansqWeapon; //佣兵默认武器id
    #endregion

    #region 资源地址
    /// <summary>
    /// Prefixes end with a slash so callers can append a name directly; for example, UIPagesPath +
    /// name gives ABPath/Prefabs/UI/Pages/name.
    /// </summary>
    public static readonly string Bot = "ABPath/Characters/Prefabs/Bots/";
    public static readonly string Path_AI = "ABPath/Prefabs/AI/";
    public static readonly string UIPagesPath = "ABPath/Prefabs/UI/Pages/";
    public static readonly string UIPopPagesPath = "ABPath/Prefabs/UI/PopPages/";
    public static readonly string UIWidgetsPath = "ABPath/Prefabs/UI/Widgets/";
    public static readonly string UIGunPreViewPath = "ABPath/PVE/GunsPreview/";
    public static readonly string BattleGunPreViewPath = "ABPath/PVE/Guns/";
    public static readonly string StagePath = "ABPath/Stage/";
    /// <summary>
    /// The two Part paths are the preview paths without the ABPath/ prefix.
    /// </summary>
    public static readonly string UIGunPreViewPartPath = "PVE/GunsPreview/";
    public static readonly string BattleGunPreViewPartPath = "PVE/Guns/";
    #endregion

}
