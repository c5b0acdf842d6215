/*
 * Defines row classes for several tables: bot stats, server-given pulse numbers, per-level kill
 * scores, vehicle info and growth stats, promotion offers, and per-mode prop limits. Each class
 * derives from SqlDataBase and holds only public fields with declared defaults. Each class has a
 * static Copy that builds a new instance field by field. Each also overrides InitWithAttributes,
 * which fills the instance from a dictionary keyed by column name and returns the same instance.
 * The classes share no state with each other, and no instance holds state beyond its own fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Ixvovik
{
/// <summary>
/// Holds one bot row. It covers identity and display strings, stat and reward factors, and spawn
/// camera and animation settings. It also has four skill slots (unsuffixed, then 1, 2 and 3), each
/// with a type, an ID and a weight. The rest are six-hit reaction values, per-action scores,
/// hit-location factors and appearance IDs. Nothing checks ranges, and the empty constructor leaves
/// every field at its declared default. Fields stay at those defaults until InitWithAttributes or
/// Copy assigns them; the strings stay null.
/// </summary>
public class BotBase : SqlDataBase
{
    #region--SQLite&Std

    /**
	 * @brief table.fields.id
	 */
    public Int32         id = 0;

    /**
	 * @brief 等级
	 */
    public Int32 iLevel = 0;
    /// <summary>
    /// 预制体路径
    /// </summary>
    public string szPrefabPath;
    /// <summary>
    /// 角色类型
    /// </summary>
    public Int32 iUnitType = 0;
    /// <summary>
    /// 角色显示名
    /// </summary>
    public string szDisplayName;
    /// <summary>
    /// 角色头像
    /// </summary>
    public string icon;
    /// <summary>
    /// 角色职称
    /// </summary>
    public string szTitle;
    /// <summary>
    /// 角色属性类型
    /// </summary>
    public Int32 iAttrType = 0;
    /// <summary>
    /// 角色AI
    /// </summary>
    public Int32 iAIID = 0;
    /// <summary>
    /// 角色移动速度
    /// </summary>
    public float fMoveSpeed = 0.0f;
    /// <summary>
    /// 角色主要武器ID
    /// </summary>
    public Int32 iMainWeaponResId = 0;

    /// <summary>
    /// 血量系数
    /// </summary>
    public float fHealthFactor = 0.0f;
    /// <summary>
    /// 伤害系数
    /// </summary>
    public float fDamageFactor = 0.0f;
    /// <summary>
    /// 命中系数
    /// </summary>
    public float fHitRateFactor = 0.0f;
    /// <summary>
    /// 技能威力
    /// </summary>
    public float fSkillPowerFactor = 0.0f;
    /// <summary>
    /// 得分系数
    /// </summary>
    public float fRewardScoreFactor = 0.0f;
    /// <summary>
    /// 奖励金币系数
    /// </summary>
    public float fRewardGoldFactor = 0.0f;
    /// <summary>
    /// 奖励钻石系数
    /// </summary>
    public float fRewardDiamondFactor = 0.0f;
    /// <summary>
    /// 标记
    /// </summary>
    public Int32 iTag = 0;
    /// <summary>
    /// 路线
    /// </summary>
    public string szRoute;
    /// <summary>
    /// 攻击点相对怪物正方向的位置
    /// </summary>
    public string szActionAttackPos;
    /// <summary>
    /// 是否播放入场摄像机动画
    /// </summary>
    public int iIsShowCamera = 0;
    /// <summary>
    /// 入场摄像机动画播放时长
    /// </summary>
    public float fShowCameraTime = 0;
    /// <summary>
    /// 是否播放入场动作
    /// </summary>
    public int iPlaySpawnAnim = 0;
    /// <summary>
    /// 入场动画播放时长
    /// </summary>
    public float fSpawnAnimDuration = 0;
    /// <summary>
    /// 小图标ID,用于地图上的图标显示
    /// </summary>
    public string szIconID;
    /// <summary>
    /// 头像图标ID，用于上方血条和瞄准点上头像显示
    /// </summary>
    public string szHeadIconID;

    /// <summary>
    /// 掉落物品表
    /// </summary>
    public int iDropItemTableID = 0;
    /// <summary>
    /// 佣兵仇恨值系数
    /// </summary>
    public float fHateValue4Mercenary = 0.0f;
    /// <summary>
    /// 技能类型
    /// </summary>
    public int iSkillType;
    /// <summary>
    /// 技能ID
    /// </summary>
    public int iSkillID;
    /// <summary>
    /// 技能权重
    /// </summary>
    public int iSkillWeight;
    /// <summary>
    /// 技能类型1
    /// </summary>
    public int iSkillType1;
    /// <summary>
    /// 技能ID1
    /// </summary>
    public int iSkillID1;
    /// <summary>
    /// 技能权重1
    /// </summary>
    public int iSkillWeight1;
    /// <summary>
    /// 技能类型2
    /// </summary>
    public int iSkillType2;
    /// <summary>
    /// 技能ID2
    /// </summary>
    public int iSkillID2;
    /// <summary>
    /// 技能权重2
    /// </summary>
    public int iSkillWeight2;
    /// <summary>
    /// 技能类型3
    /// </summary>
    public int iSkillType3;
    /// <summary>
    /// 技能ID3
    /// </summary>
    public int iSkillID3;
    /// <summary>
    /// 技能权重3
    /// </summary>
    public int iSkillWeight3;
    /// <summary>
    /// 受到六连击时效果类型
    /// </summary>
    public int iStrickType = 0;
    /// <summary>
    /// 受到六连继时效果值
    /// </summary>
    public int iStrickValue = 0;
    /// <summary>
    /// 受到六连击连击时效果值系数
    /// </summary>
    public float iStrickValueFactor = 0.0f;
    /// <summary>
    /// 受到六连击伤害系数
    /// </summary>
    public float iStrickDamageFactor = 0.0f;
    /// <summary>
    /// 受到六连击持续时间
    /// </summary>
    public float iStrickDuration = 0.0f;
    /// <summary>
    /// 击中得分
    /// </summary>
    public int hit_score = 0;

    /**
	 * @brief 击杀得分
	 */
    public int kill_score = 0;

    /**
	 * @brief 爆头得分
	 */
    public int headshot_score = 0;

    /**
	 * @brief 处决得分
	 */
    public int execute_score = 0;

    /**
	 * @brief 破防得分
	 */
    public int break_score = 0;
    /// <summary>
    /// 行走速度，用于走动时候的动画播放速率同步
    /// </summary>
    public float fMoveSpeed2 = 0.0f;

    /// <summary>
    /// 速度加血量影响
    /// </summary>
    public float Speed_HealthFactor = 0.0f;

    /**
	 * @brief 角色携带道具包
	 */
    public Int32 pkg_id = 0;

    /**
	 * @brief 道具掉落概率
	 */
    public float drop_rate = 0.0f;

    /**
	 * @brief 挑战模式是否关闭随机脉冲数
	 */
    public Int32 pulse_off = 0;

    /// <summary>
    /// Initializes a new instance of the class.  
    /// </summary>
    public BotBase()
    {

    }
    /**
	 * @brief 角色头部受击部位加血系数（用于P/V/M/B模式）
	 */
    public float heatBeHit = 0.0f;

    /**
	 * @brief 四肢受击部位加血系数（用于P/V/M/B模式）
	 */
    public float limbBeHit = 0.0f;

    /**
	 * @brief 角色胸部受击部位加血系数（用于P/V/M/B模式）
	 */
    public float chestBeHit = 0.0f;

    /**
	 * @brief 角色盾牌等防御类型受击部位加血系数（用于P/V/M/B模式）
	 */
    public float shieldBeHit = 0.0f;

    /**
	 * @brief 霸体加强值1
	 */
    public float stoic_value1 = 0.0f;

    /**
	 * @brief 霸体加强值2
	 */
    public float stoic_value2 = 0.0f;

    /**
	 * @brief 霸体削弱值
	 */
    public float stoic_hurt = 0.0f;

    /**
	 * @brief 部位
	 */
    public Int32 Color = 0;

    /**
	 * @brief 身体
	 */
    public String clothes;

    /**
	 * @brief 装备ID
	 */
    public Int32 number = 0;

    /**
	 * @brief 背饰
	 */
    public Int32 back = 0;
    /**
	 * @brief 头部
	 */
    public Int32 head = 0;
    /// <summary>
    /// 完整的复制构造函数。
    /// </summary>
    /// <returns>新创建的一个，与other相同的对象。</returns>
    /// <param name="other">需要被复制的对象。</param>
    public static BotBase Copy(BotBase other)
    {
        // Copies every field through an object initializer. All fields are Int32, float or string,
        // so the new object shares no mutable state with other. A null other throws
        // NullReferenceException on the first read. A field added to BotBase must be added here
        // and in InitWithAttributes. Otherwise copies keep that field's default value without any
        // error.
        return new BotBase
        {
            id                		= other.id                		,
            iLevel 					= other.iLevel 					,
            szPrefabPath 			= other.szPrefabPath 			,
            iUnitType 				= other.iUnitType 				,
            szDisplayName 			= other.szDisplayName 			,
            icon 					= other.icon 					,
            szTitle 				= other.szTitle 				,
            iAttrType 				= other.iAttrType 				,
            iAIID 					= other.iAIID 					,
            fMoveSpeed 				= other.fMoveSpeed 				,
            iMainWeaponResId 		= other.iMainWeaponResId 		,
            fHealthFactor 			= other.fHealthFactor 			,
            fDamageFactor 			= other.fDamageFactor 			,
            fHitRateFactor 			= other.fHitRateFactor 			,
            fSkillPowerFactor 		= other.fSkillPowerFactor 		,
            fRewardScoreFactor 		= other.fRewardScoreFactor 		,
            fRewardGoldFactor 		= other.fRewardGoldFactor 		,
            fRewardDiamondFactor 	= other.fRewardDiamondFactor 	,
            iTag 					= other.iTag 					,
            szRoute 				= other.szRoute 				,
            szActionAttackPos 		= other.szActionAttackPos 		,
            iIsShowCamera 			= other.iIsShowCamera 			,
            fShowCameraTime 		= other.fShowCameraTime 		,
            iPlaySpawnAnim 			= other.iPlaySpawnAnim 			,
            fSpawnAnimDuration 		= other.fSpawnAnimDuration 		,
            szIconID 				= other.szIconID 				,
            szHeadIconID 			= other.szHeadIconID 			,
            iDropItemTableID 		= other.iDropItemTableID 		,
            fHateValue4Mercenary 	= other.fHateValue4Mercenary 	,
            iSkillType 				= other.iSkillType				,
            iSkillID 				= other.iSkillID 				,
            iSkillWeight 			= other.iSkillWeight 			,
            iSkillType1				= other.iSkillType1				,
            iSkillID1 				= other.iSkillID1 				,
            iSkillWeight1 			= other.iSkillWeight1 			,
            iSkillType2				= other.iSkillType2				,
            iSkillID2 				= other.iSkillID2 				,
            iSkillWeight2 			= other.iSkillWeight2 			,
            iSkillType3				= other.iSkillType3				,
            iSkillID3 				= other.iSkillID3 				,
            iSkillWeight3 			= other.iSkillWeight3 			,
			iStrickType				= other.iStrickType				,
			iStrickValue			= other.iStrickValue			,
			iStrickValueFactor		= other.iStrickValueFactor		,
			iStrickDamageFactor		= other.iStrickDamageFactor		,
			iStrickDuration			= other.iStrickDuration			,
            hit_score                = other.hit_score                ,
            kill_score                = other.kill_score                ,
            headshot_score                = other.headshot_score                ,
            execute_score                = other.execute_score                ,
            break_score                = other.break_score                ,
			fMoveSpeed2			    = other.fMoveSpeed2         ,
            Speed_HealthFactor      = other.Speed_HealthFactor  ,
            pkg_id                  = other.pkg_id              ,
            drop_rate               = other.drop_rate           ,
            pulse_off        = other.pulse_off          ,
            heatBeHit        = other.heatBeHit          ,
            limbBeHit        = other.limbBeHit          ,
            chestBeHit        = other.chestBeHit          ,
            shieldBeHit        = other.shieldBeHit          ,
            stoic_value1        = other.stoic_value1          ,
            stoic_value2        = other.stoic_value2          ,
            stoic_hurt        = other.stoic_hurt          ,
            Color        = other.Color          ,
            clothes        = other.clothes          ,
            number        = other.number          ,
            back        = other.back          ,
            head        = other.head          ,
        };
    }

    /// <summary>
    /// 初始化。从字典中的数据对对象中的字段赋值。
    /// </summary>
    /// <returns>初始化完成的自身。</returns>
    /// <param name="data">数据。</param>
    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        // Every key must be present: the Dictionary indexer throws KeyNotFoundException for a
        // missing one. Fields assigned before that point stay changed, so a failed call leaves the
        // object half updated. Convert accepts boxed long, double or numeric string values. A null
        // value yields 0 for the numeric fields.
        id = Convert.ToInt32(data["id"]);
        // Convert.ToInt32 rounds a fractional value half to even, so 2.5 becomes 2 and 3.5 becomes
        // 4. A value outside the Int32 range throws OverflowException instead of wrapping.
        iLevel = Convert.ToInt32(data["iLevel"]);
        szPrefabPath = Convert.ToString(data["szPrefabPath"]);
        iUnitType = Convert.ToInt32(data["iUnitType"]);
        szDisplayName = Convert.ToString(data["szDisplayName"]);
        icon = Convert.ToString(data["icon"]);
        szTitle = Convert.ToString(data["szTitle"]);
        iAttrType = Convert.ToInt32(data["iAttrType"]);
        iAIID = Convert.ToInt32(data["iAIID"]);
        // Convert.ToSingle narrows a double column to float, so a stored 0.1 becomes the nearest
        // float, about 0.100000001.
        fMoveSpeed = Convert.ToSingle(data["fMoveSpeed"]);
        iMainWeaponResId = Convert.ToInt32(data["iMainWeaponResId"]);
        fHealthFactor = Convert.ToSingle(data["fHealthFactor"]);
        fDamageFactor = Convert.ToSingle(data["fDamageFactor"]);
        fHitRateFactor = Convert.ToSingle(data["fHitRateFactor"]);
        fSkillPowerFactor = Convert.ToSingle(data["fSkillPowerFactor"]);
        fRewardScoreFactor = Convert.ToSingle(data["fRewardScoreFactor"]);
        fRewardGoldFactor = Convert.ToSingle(data["fRewardGoldFactor"]);
        fRewardDiamondFactor = Convert.ToSingle(data["fRewardDiamondFactor"]);
        iTag = Convert.ToInt32(data["iTag"]);
        szRoute = Convert.ToString(data["szRoute"]);
        szActionAttackPos = Convert.ToString(data["szActionAttackPos"]);
        iIsShowCamera = Convert.ToInt32(data["iIsShowCamera"]);
        fShowCameraTime = Convert.ToSingle(data["fShowCameraTime"]);
        iPlaySpawnAnim = Convert.ToInt32(data["iPlaySpawnAnim"]);
        fSpawnAnimDuration = Convert.ToSingle(data["fSpawnAnimDuration"]);
        szIconID = Convert.ToString(data["szIconID"]);
        szHeadIconID = Convert.ToString(data["szHeadIconID"]);
        iDropItemTableID = Convert.ToInt32(data["iDropItemTableID"]);
        fHateValue4Mercenary = Convert.ToSingle(data["fHateValue4Mercenary"]);
        // The four skill slots are read in declaration order, and each slot's type, ID and weight
        // come from their own columns. Nothing here checks that the weights are non-negative or
        // that they add up to any total.
        iSkillType = Convert.ToInt32(data["iSkillType"]);
        iSkillID = Convert.ToInt32(data["iSkillID"]);
        iSkillWeight = Convert.ToInt32(data["iSkillWeight"]);
        iSkillType1 = Convert.ToInt32(data["iSkillType1"]);
        iSkillID1 = Convert.ToInt32(data["iSkillID1"]);
        iSkillWeight1 = Convert.ToInt32(data["iSkillWeight1"]);
        iSkillType2 = Convert.ToInt32(data["iSkillType2"]);
        iSkillID2 = Convert.ToInt32(data["iSkillID2"]);
        iSkillWeight2 = Convert.ToInt32(data["iSkillWeight2"]);
        iSkillType3 = Convert.ToInt32(data["iSkillType3"]);
        iSkillID3 = Convert.ToInt32(data["iSkillID3"]);
        iSkillWeight3 = Convert.ToInt32(data["iSkillWeight3"]);
		iStrickType = Convert.ToInt32(data["iStrickType"]);
		iStrickValue = Convert.ToInt32(data["iStrickValue"]);
		// These three fields are floats despite their i prefix, so they go through ToSingle and
		// keep fractional values. iStrickType and iStrickValue above are Int32.
		iStrickValueFactor = Convert.ToSingle(data["iStrickValueFactor"]);
		iStrickDamageFactor = Convert.ToSingle(data["iStrickDamageFactor"]);
		iStrickDuration = Convert.ToSingle(data["iStrickDuration"]);     
        hit_score = Convert.ToInt32(data["hit_score"]);    
        kill_score = Convert.ToInt32(data["kill_score"]);    
        headshot_score = Convert.ToInt32(data["headshot_score"]);    
        execute_score = Convert.ToInt32(data["execute_score"]);    
        break_score = Convert.ToInt32(data["break_score"]);    
		// fMoveSpeed2 is read separately from fMoveSpeed, so the two speeds can differ per row.
		fMoveSpeed2 = Convert.ToSingle(data["fMoveSpeed2"]);
        Speed_HealthFactor = Convert.ToSingle(data["Speed_HealthFactor"]);
        pkg_id = Convert.ToInt32(data["pkg_id"]);
        drop_rate = Convert.ToSingle(data["drop_rate"]);
        pulse_off = Convert.ToInt32(data["pulse_off"]);
        heatBeHit = Convert.ToSingle(data["heatBeHit"]);
        limbBeHit = Convert.ToSingle(data["limbBeHit"]);
        chestBeHit = Convert.ToSingle(data["chestBeHit"]);
        shieldBeHit = Convert.ToSingle(data["shieldBeHit"]);
        stoic_value1 = Convert.ToSingle(data["stoic_value1"]);
        stoic_value2 = Convert.ToSingle(data["stoic_value2"]);
        stoic_hurt = Convert.ToSingle(data["stoic_hurt"]);
        // Color and the four appearance fields after it are read under the same spelling as their
        // field names. The key for clothes is lowercase here, and VehicleInfo reads the same
        // lowercase column name for its Clothes field.
        Color = Convert.ToInt32(data["Color"]);
        clothes = Convert.ToString(data["clothes"]);
        number = Convert.ToInt32(data["number"]);
        back = Convert.ToInt32(data["back"]);
        head = Convert.ToInt32(data["head"]);

        // Returning this lets one expression both create and fill a row, as in new
        // BotBase().InitWithAttributes(row). The static type is SqlDataBase, so a cast is needed
        // to reach BotBase fields.
        return this;
    }
    #endregion
};


//---------------------------------------------------------------------
// Summery  : 服务器给的脉冲数
//---------------------------------------------------------------------
public class Pulse : SqlDataBase
{
    #region--SQLite&Std

    /**
	 * @brief table.fields.id
	 */
    public Int32         id = 0;

    /**
	 * @brief value
	 */
    public Int32         value = 0;

    /// <summary>
    /// Initializes a new instance of the class.  
    /// </summary>
    public Pulse()
    {

    }

    /// <summary>
    /// 完整的复制构造函数。
    /// </summary>
    /// <returns>新创建的一个，与other相同的对象。</returns>
    /// <param name="other">需要被复制的对象。</param>
    public static Pulse Copy(Pulse other)
    {
        // Both fields are Int32, so the copy is fully independent of other. A null other throws
        // NullReferenceException.
        return new Pulse
        {
            id                    = other.id                    ,
            value                    = other.value                    ,
        };
    }

    /// <summary>
    /// 初始化。从字典中的数据对对象中的字段赋值。
    /// </summary>
    /// <returns>初始化完成的自身。</returns>
    /// <param name="data">数据。</param>
    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        // Reads only the id and value columns; any extra keys in data are ignored. If id is read
        // and value is then missing, KeyNotFoundException is thrown with id already updated.
        id = Convert.ToInt32(data["id"]);
        value = Convert.ToInt32(data["value"]);
        // Returns the same instance, typed as SqlDataBase.
        return this;
    }
    #endregion
};

//---------------------------------------------------------------------
// Summery  : 击杀得分
//---------------------------------------------------------------------
public class LeveLScore : SqlDataBase
{
    #region--SQLite&Std

    /**
	 * @brief table.fields.id
	 */
    public Int32         id = 0;

    /**
	 * @brief 等级编号
	 */
    public Int32         iSoldierLevel = 0;

    /**
	 * @brief 击杀得分
	 */
    public Int32        fKilledScore = 0;

    /**
	 * @brief 爆头得分
	 */
    public Int32        fShootHeadScore = 0;

    /**
	 * @brief 场上N杀得分
	 */
    public Int32        fMultiKilledScore = 0;

    /// <summary>
    /// Initializes a new instance of the class.  
    /// </summary>
    public LeveLScore()
    {

    }

    /// <summary>
    /// 完整的复制构造函数。
    /// </summary>
    /// <returns>新创建的一个，与other相同的对象。</returns>
    /// <param name="other">需要被复制的对象。</param>
    public static LeveLScore Copy(LeveLScore other)
    {
        // Copies all five Int32 fields, leaving no reference shared with other.
        return new LeveLScore
        {
            id                    = other.id                    ,
            iSoldierLevel            = other.iSoldierLevel            ,
            fKilledScore            = other.fKilledScore            ,
            fShootHeadScore            = other.fShootHeadScore            ,
            fMultiKilledScore            = other.fMultiKilledScore            ,
        };
    }

    /// <summary>
    /// 初始化。从字典中的数据对对象中的字段赋值。
    /// </summary>
    /// <returns>初始化完成的自身。</returns>
    /// <param name="data">数据。</param>
    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        // The score fields are Int32 despite their f prefix, so each column passes through
        // ToInt32. A stored 12.5 is kept as 12 and 13.5 as 14 (half to even). Values past the
        // Int32 range throw OverflowException.
        id = Convert.ToInt32(data["id"]);
        iSoldierLevel = Convert.ToInt32(data["iSoldierLevel"]);
        fKilledScore = Convert.ToInt32(data["fKilledScore"]);
        fShootHeadScore = Convert.ToInt32(data["fShootHeadScore"]);
        fMultiKilledScore = Convert.ToInt32(data["fMultiKilledScore"]);
        // Returns the same instance for chaining; id and iSoldierLevel come from separate columns,
        // so nothing here ties one to the other.
        return this;
    }
    #endregion
};

/// <summary>
/// Holds one vehicle row. It covers prefab and display data, a main weapon ID and a single skill
/// ID, and stat and reward factors. It also has spawn camera settings with a hint string and the
/// iTeamNum flag. The last group is a relative-level switch with its delta, plus Clothes and
/// speedUp. Compared with BotBase it has one skill slot and no score, drop or hit-location fields.
/// The empty constructor leaves every field at its declared default.
/// </summary>
public class VehicleInfo : SqlDataBase
{
    #region--SQLite&Std

    /**
	 * @brief table.fields.id
	 */
    public Int32 id = 0;

    /**
	 * @brief 等级
	 */
    public Int32 iLevel = 0;
    /// <summary>
    /// 预制体路径
    /// </summary>
    public string szPrefabPath;
    /// <summary>
    /// 角色类型
    /// </summary>
    public Int32 iUnitType = 0;
    /// <summary>
    /// 角色显示名
    /// </summary>
    public string szDisplayName;
      /// <summary>
    /// 角色属性类型
    /// </summary>
    public Int32 iAttrType = 0;
    /// <summary>
    /// 角色移动速度
    /// </summary>
    public float fMoveSpeed = 0.0f;
    /// <summary>
    /// 机枪武器ID
    /// </summary>
    public Int32 iMainWeaponResId = 0;
    /// <summary>
    /// 技能ID（加强护盾值）
    /// </summary>
    public Int32 iSkillResId = 0;
    /// <summary>
    /// 血量系数
    /// </summary>
    public float fHealthFactor = 0.0f;
    /// <summary>
    /// 伤害系数
    /// </summary>
    public float fDamageFactor = 0.0f;
    /// <summary>
    /// 命中系数
    /// </summary>
    public float fHitRateFactor = 0.0f;
    /// <summary>
    /// 得分系数
    /// </summary>
    public float fRewardScoreFactor = 0.0f;
    /// <summary>
    /// 奖励金币系数
    /// </summary>
    public float fRewardGoldFactor = 0.0f;
    /// <summary>
    /// 奖励钻石系数
    /// </summary>
    public float fRewardDiamondFactor = 0.0f;
    /// <summary>
    /// 标记
    /// </summary>
    public Int32 iTag = 0;
    /// <summary>
    /// 是否播放入场摄像机动画
    /// </summary>
    public int iIsShowCamera = 0;
    /// <summary>
    /// 入场摄像机动画播放时长
    /// </summary>
    public float fShowCameraTime = 0;
    /// <summary>
    /// 上车Hint文本
    /// </summary>
    public string szShowCameraText;

    /// <summary>
    /// Flag是否生成友军
    /// </summary>
    public int iTeamNum = 0;

    /// <summary>
    /// 是否相对技能等级
    /// </summary>
    public int iIsUseIncLevel = 0;

    /// <summary>
    /// 相对技能等级
    /// </summary>
    public int iIncLevelDelta = 0;

    /// <summary>
    /// 装甲车装饰
    /// </summary>
    public int Clothes = 0;

    /// <summary>
    /// 速度加成
    /// </summary>
    public int speedUp = 0;


    /// <summary>
    /// Initializes a new instance of the class.  
    /// </summary>
    public VehicleInfo()
    {
    }

    /// <summary>
    /// Copy the specified other.  
    /// </summary>
    /// <param name="other">Other.</param>
    public static VehicleInfo Copy(VehicleInfo other)
    {
        // Copies every field one to one. The two strings, szShowCameraText among them, are shared
        // by reference, and .NET strings cannot be changed in place. A field added to VehicleInfo
        // needs a line here and in InitWithAttributes.
        return new VehicleInfo
        {
            id                  = other.id,
            iLevel              = other.iLevel,
            szPrefabPath        = other.szPrefabPath,
            iUnitType           = other.iUnitType,
            szDisplayName       = other.szDisplayName,
            iAttrType           = other.iAttrType,
            fMoveSpeed          = other.fMoveSpeed,
            iMainWeaponResId    = other.iMainWeaponResId,
            iSkillResId         = other.iSkillResId,
            fHealthFactor       = other.fHealthFactor,
            fDamageFactor       = other.fDamageFactor,
            fHitRateFactor      = other.fHitRateFactor,
            fRewardScoreFactor  = other.fRewardScoreFactor,
            fRewardGoldFactor   = other.fRewardGoldFactor,
            fRewardDiamondFactor = other.fRewardDiamondFactor,
            iTag                = other.iTag,
            iIsShowCamera       = other.iIsShowCamera,
            fShowCameraTime     = other.fShowCameraTime,
            szShowCameraText    = other.szShowCameraText,
            iTeamNum              = other.iTeamNum,
            iIsUseIncLevel        = other.iIsUseIncLevel,
            iIncLevelDelta        = other.iIncLevelDelta,
            Clothes            = other.Clothes,
            speedUp          = other.speedUp,
        };
    }

    /// <summary>
    /// Fills the fields in declaration order from one row. A missing column or an out-of-range
    /// number throws partway through, and fields assigned before it keep their new values.
    /// </summary>
    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        // Each ToInt32 and ToSingle here follows the same rules as in BotBase: a null value gives
        // 0, a fraction rounds half to even for Int32 fields, and overflow throws.
        id = Convert.ToInt32(data["id"]);
        iLevel = Convert.ToInt32(data["iLevel"]);
        szPrefabPath = Convert.ToString(data["szPrefabPath"]);
        iUnitType = Convert.ToInt32(data["iUnitType"]);
        szDisplayName = Convert.ToString(data["szDisplayName"]);
        iAttrType = Convert.ToInt32(data["iAttrType"]);
        fMoveSpeed = Convert.ToSingle(data["fMoveSpeed"]);
        iMainWeaponResId = Convert.ToInt32(data["iMainWeaponResId"]);
        iSkillResId = Convert.ToInt32(data["iSkillResId"]);
        fHealthFactor = Convert.ToSingle(data["fHealthFactor"]);
        fDamageFactor = Convert.ToSingle(data["fDamageFactor"]);
        fHitRateFactor = Convert.ToSingle(data["fHitRateFactor"]);
        fRewardScoreFactor = Convert.ToSingle(data["fRewardScoreFactor"]);
        fRewardGoldFactor = Convert.ToSingle(data["fRewardGoldFactor"]);
        fRewardDiamondFactor = Convert.ToSingle(data["fRewardDiamondFactor"]);
        iTag = Convert.ToInt32(data["iTag"]);
        
        // iIsShowCamera is an int flag and fShowCameraTime a float duration; the two are read
        // independently, so a row may set one without the other.
        iIsShowCamera = Convert.ToInt32(data["iIsShowCamera"]);
        fShowCameraTime = Convert.ToSingle(data["fShowCameraTime"]);
        // The hint text is read with Convert.ToString, so a numeric column value would become its
        // string form rather than fail.
        szShowCameraText = Convert.ToString(data["szShowCameraText"]);
        iTeamNum = Convert.ToInt32(data["iTeamNum"]);
        // iIsUseIncLevel and iIncLevelDelta are stored as given. Nothing here applies the delta to
        // iLevel or checks its sign.
        iIsUseIncLevel = Convert.ToInt32(data["iIsUseIncLevel"]);
        iIncLevelDelta = Convert.ToInt32(data["iIncLevelDelta"]);

        // The column key is lowercase clothes while the field is Clothes; the lookup uses the key
        // exactly as written. The value is converted to Int32 here, whereas BotBase reads the same
        // column name into a string.
        Clothes = Convert.ToInt32(data["clothes"]);
        speedUp = Convert.ToInt32(data["speedUp"]);

        // Returns the same instance so the call can be chained after construction.
        return this;
    }

    #endregion

}

/// <summary>
/// Holds base and growth values for speed, HP, damage and armor, plus a hit rate. Speeds are float
/// and all other stats are Int32. No constructor is declared, so the implicit parameterless one
/// leaves every field at 0. Nothing in this class combines a base value with its growth value.
/// </summary>
public class VehicleBase : SqlDataBase
{
    #region--SQLite&Std

    /**
	 * @brief table.fields.id
	 */
    public Int32 id = 0;

    /**
	 * @brief 基础-速度
	 */
    public float fBaseSpeed = 0.0f;

    /**
	 * @brief 成长-速度
	 */
    public float fGrowSpeed = 0.0f;

    /**
	 * @brief 基础-血量
	 */
    public Int32 iBaseHP = 0;

    /**
	 * @brief 成长-血量
	 */
    public Int32 iGrowHP = 0;


    /**
	 * @brief 基础-伤害
	 */
    public Int32 iBaseDamage = 0;

    /**
	 * @brief 成长-伤害
	 */
    public Int32 iGrowDamage = 0;


    /**
	 * @brief 基础-护甲
	 */
    public Int32 iBaseArmor = 0;

    /**
	 * @brief 成长-护甲
	 */
    public Int32 iGrowArmor = 0;

    /**
	 * @brief 命中率
	 */
    public Int32 iHitRate = 0;

    /// <summary>
    /// Copy the specified other.  
    /// </summary>
    /// <param name="other">Other.</param>
    public static VehicleBase Copy(VehicleBase other)
    {
    // Copies all ten value-type fields, so the result shares nothing with other. A null other
    // throws NullReferenceException.
    return new VehicleBase
        {
    id                    = other.id                    ,
	fBaseSpeed                    = other.fBaseSpeed                    ,
	fGrowSpeed                    = other.fGrowSpeed                    ,
	iBaseHP                    = other.iBaseHP                    ,
    iGrowHP = other.iGrowHP,
    iBaseDamage = other.iBaseDamage,
    iGrowDamage = other.iGrowDamage,
    iBaseArmor = other.iBaseArmor,
    iGrowArmor = other.iGrowArmor,
    iHitRate = other.iHitRate,
        };
    }

    /// <summary>
    /// Reads one row into the ten fields in declaration order, following the same failure rules as
    /// the other classes.
    /// </summary>
    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        id = Convert.ToInt32(data["id"]);
        // The speed columns go through ToSingle and keep fractions, for example 1.25 stays 1.25.
        fBaseSpeed = Convert.ToSingle(data["fBaseSpeed"]);
        fGrowSpeed = Convert.ToSingle(data["fGrowSpeed"]);
        // HP, damage, armor and hit rate go through ToInt32. A stored 99.5 becomes 100 and 98.5
        // becomes 98 (half to even), and values past the Int32 range throw.
        iBaseHP = Convert.ToInt32(data["iBaseHP"]);
        iGrowHP = Convert.ToInt32(data["iGrowHP"]);
        iBaseDamage = Convert.ToInt32(data["iBaseDamage"]);
        iGrowDamage = Convert.ToInt32(data["iGrowDamage"]);
        iBaseArmor = Convert.ToInt32(data["iBaseArmor"]);
        iGrowArmor = Convert.ToInt32(data["iGrowArmor"]);
        iHitRate = Convert.ToInt32(data["iHitRate"]);

        // Returns the same instance, typed as SqlDataBase.
        return this;
    }

    #endregion

}

//---------------------------------------------------------------------
// Summery  : 促销页面
//---------------------------------------------------------------------
public class promotion : SqlDataBase
{
    #region--SQLite&Std

    /**
	 * @brief table.fields.id
	 */
    public Int32         id = 0;

    /// <summary>
    /// istrigger is a float, so a column value of 1 is held as 1.0f.
    /// </summary>
    public float istrigger = 0.0f;

    /**
	 * @brief CNY元
	 */
    public float   CNY= 0.0f;

    /**
	 * @brief USD元
	 */
    public float  USD= 0.0f;

    /**
	 * @brief 折扣
	 */
    public float  discount= 0.0f;

    /**
	 * @brief 钻石
	 */
    public Int32   diamond= 0;

    /**
	 * @brief 金币
	 */
    public Int32  gold= 0;

    /**
	 * @brief 武器皮肤
	 */
    public Int32  weapon= 0;

    /**
	 * @brief 道具
	 */
    public Int32  prop= 0;

    /**
	 * @brief 最终关卡
	 */
    public Int32  login= 0;

    /**
	 * @brief 最终通关现实
	 */
    public Int32  pass= 0;

    /**
	 * @brief 失败后展示
	 */
    public Int32  failure= 0;

    /**
	 * @brief 额外跳转商店
	 */
    public string  exstore;

    /**
	 * @brief 倍数初始
	 */
    public float  nomoney= 0.0f;

    /**
	 * @brief 进入关卡
	 */
    public string inlevel;

    /**
	 * @brief 退出关卡
	 */
    public string  outlevel;

    /**
	 * @brief 倒计时
	 */
    public Int32   countdown= 0;

    /**
	 * @brief 触发冷却
	 */
    public Int32   triggercd= 0;

    /**
	 * @brief 原价
	 */
    public float  initialprice= 0.0f;

    /**
	 * @brief 名称
	 */
    public string  name;

    /**
	 * @brief 宝石
	 */
    public Int32   gem = 0;

    /**
	 * @brief 谷歌商店商品
	 */
    public string google_play;

    /**
	 * @brief 苹果商城
	 */
    public string app_store;

    /**
	 * @brief 原始价格
	 */
    public float Initial = 0.0f;

    /**
    * @brief 显示等级
    */
    public Int32 level = 0;

    /// <summary>
    /// Initializes a new instance of the class.  
    /// </summary>
    public promotion()
    {
    }

    /// <summary>
    /// Copy the specified other.  
    /// </summary>
    /// <param name="other">Other.</param>
    public static promotion Copy(promotion other)
    {
        // Copies all 25 fields. Seven of them are strings that are shared by reference: exstore,
        // inlevel, outlevel, name, google_play and app_store among them. The rest are float or
        // Int32 values.
        return new promotion
        {
            id            = other.id,
            istrigger     = other.istrigger,
            CNY           = other.CNY,
            USD           = other.USD,
            discount      = other.discount,
            diamond       = other.diamond,
            gold          = other.gold,
            weapon        = other.weapon,
            prop          = other.prop,
            login         = other.login,
            pass          = other.pass,
            failure       = other.failure,
            exstore       = other.exstore,
            nomoney       = other.nomoney,
            inlevel       = other.inlevel,
            outlevel      = other.outlevel,
            countdown     = other.countdown,
            triggercd     = other.triggercd,
            initialprice  = other.initialprice,
            name          = other.name,
            gem           = other.gem,
            google_play   = other.google_play,
            app_store     = other.app_store,
            Initial       = other.Initial,
            level         = other.level,            
		};
    }

    /// <summary>
    /// Variants the with attributes.  
    /// </summary>
    /// <param name="data">Data.</param>
    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        // discount is read before istrigger, which is not declaration order. Order matters only
        // for which fields are already set if a later key is missing and the indexer throws.
        id = Convert.ToInt32(data["id"]);
        discount = Convert.ToSingle(data["discount"]);
        istrigger = Convert.ToSingle(data["istrigger"]);
        CNY = Convert.ToInt32(data["CNY"]);
        USD = Convert.ToSingle(data["USD"]);
        // diamond, gold, weapon, prop and the three display flags after them are Int32, so
        // fractional column values are rounded half to even.
        diamond = Convert.ToInt32(data["diamond"]);
        gold = Convert.ToInt32(data["gold"]);
        weapon = Convert.ToInt32(data["weapon"]);
        prop = Convert.ToInt32(data["prop"]);
        login = Convert.ToInt32(data["login"]);
        pass = Convert.ToInt32(data["pass"]);
        failure = Convert.ToInt32(data["failure"]);
        // exstore, inlevel and outlevel are read as plain strings. Nothing here splits them or
        // parses them further.
        exstore = Convert.ToString(data["exstore"]);
        nomoney = Convert.ToSingle(data["nomoney"]);
        inlevel = Convert.ToString(data["inlevel"]);
        outlevel = Convert.ToString(data["outlevel"]);
        // countdown and triggercd are whole numbers after ToInt32; a stored 30.5 becomes 30. No
        // unit is fixed by this code.
        countdown = Convert.ToInt32(data["countdown"]);
        triggercd = Convert.ToInt32(data["triggercd"]);
        initialprice = Convert.ToInt32(data["initialprice"]);
        // name, google_play and app_store are text columns, and Convert.ToString turns a numeric
        // value into its string form.
        name = Convert.ToString(data["name"]);
        gem = Convert.ToInt32(data["gem"]);
        google_play = Convert.ToString(data["google_play"]);
        app_store = Convert.ToString(data["app_store"]);
        // Initial is read with ToSingle and keeps fractional values, such as 9.99 staying about
        // 9.99.
        Initial = Convert.ToSingle(data["Initial"]);
        app_store = Convert.ToString(data["app_store"]);
        level = Convert.ToInt32(data["level"]);

        // Returns the same instance so creation and filling fit in one expression.
        return this;
    }

    #endregion

}

//---------------------------------------------------------------------
// Summery  : 道具缺口
//---------------------------------------------------------------------
public class PropLimit : SqlDataBase
{
    #region--SQLite&Std

    /**
	 * @brief table.fields.id
	 */
    public Int32         id = 0;

    /**
	 * @brief 挑战限制
	 */
    public Int32   chlg_limit= 0;

    /**
	 * @brief 残悍限制
	 */
    public Int32   pvp_limit= 0;

    /**
	 * @brief PVE限制
	 */
    public Int32   pve_limit= 0;

    /**
	 * @brief PVE 困难限制
	 */
    public Int32   pve_h_limit= 0;

    /**
	 * @brief PVE 简单限制
	 */
    public Int32   pve_n_limit= 0;

    /**
	 * @brief GVG限制
	 */
    public Int32   gve_limit= 0;

    /**
	 * @brief GVG -H 限制
	 */
    public Int32   gve_h_limit= 0;

    /**
	 * @brief GVG-N 限制
	 */
    public Int32   gve_n_limit= 0;

    /**
	 * @brief GVG-X 限制
	 */
    public Int32   gve_x_limit = 0;

    /// <summary>
    /// Initializes a new instance of the class.  
    /// </summary>
    public PropLimit()
    {
    }

    /// <summary>
    /// Copy the specified other.  
    /// </summary>
    /// <param name="other">Other.</param>
    public static PropLimit Copy(PropLimit other)
    {
        // Copies all ten Int32 limits, so changing the copy never affects other. A null other
        // throws NullReferenceException.
        return new PropLimit
        {
            id            = other.id,
            chlg_limit    = other.chlg_limit,
            pvp_limit     = other.pvp_limit,
            pve_limit     = other.pve_limit,
            pve_h_limit   = other.pve_h_limit,
            pve_n_limit   = other.pve_n_limit,
            gve_limit     = other.gve_limit,
            gve_h_limit   = other.gve_h_limit,
            gve_n_limit   = other.gve_n_limit,
            gve_x_limit   = other.gve_x_limit,
        };
    }

    /// <summary>
    /// Variants the with attributes.  
    /// </summary>
    /// <param name="data">Data.</param>
    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        // Reads one limit per mode column, in declaration order. A missing column throws
        // KeyNotFoundException, and limits read before it keep their new values. The values are
        // not checked for sign, so a negative limit is stored as given.
        id = Convert.ToInt32(data["id"]);
        chlg_limit = Convert.ToInt32(data["chlg_limit"]);
        pvp_limit = Convert.ToInt32(data["pvp_limit"]);
        pve_limit = Convert.ToInt32(data["pve_limit"]);
        pve_h_limit = Convert.ToInt32(data["pve_h_limit"]);
        pve_n_limit = Convert.ToInt32(data["pve_n_limit"]);
        gve_limit = Convert.ToInt32(data["gve_limit"]);
        gve_h_limit = Convert.ToInt32(data["gve_h_limit"]);
        gve_n_limit = Convert.ToInt32(data["gve_n_limit"]);
        gve_x_limit = Convert.ToInt32(data["gve_x_limit"]);

        // Returns the same instance, typed as SqlDataBase.
        return this;
    }

    #endregion

}
}
