/*
 * Holds the string keys under which local settings and progress flags are saved, one public static
 * field per key. Most values carry an "LDK_" prefix, but several do not, so each key string must
 * be used exactly as written here. The fields are not readonly, so code can reassign them at
 * runtime.
 */
using UnityEngine;

public class LocalDataKey
{
    // 剧情cg视频播放标志
    public static string EnterCgMoviePlay = "LDK_EnterCgMoviePlay";

    // 客户端版本号
    public static string GameVersion = "LDK_GameVersion";

    // 账号类型
    public static string AccountType = "LDK_AccountType";

    // 账号凭证
    public static string AccountToken = "LDK_AccountToken";

    // FaceBookToken 
    public static string FaceBookToken = "LDK_FaceBookToken";

    // FaceBookTokenState 
    public static string FaceBookTokenState = "LDK_FaceBookTokenState";

    // 本地缓存的章节索引
    public static string ChapterIndexSelected = "LDK_ChapterIndexSelected";

    // 本地缓存的章节类型
    public static string ChapterTypeSelected = "LDK_ChapterTypeSelected";

    // 本地缓存的关卡索引
    public static string LevelIndexSelected = "LDK_LevelIndexSelected";

    // 本地缓存的关卡类型
    public static string LevelTypeSelected = "LDK_LevelTypeSelected";

    // 战斗出发前准备物品一（0代表未锁上，1代表已锁上）
    public static string BattlePrepareGood_1 = "LDK_BattlePrepareGood_1";

    // 战斗出发前准备物品二（0代表未锁上，1代表已锁上）
    public static string BattlePrepareGood_2 = "LDK_BattlePrepareGood_2";

    // 战斗出发前准备物品三（0代表未锁上，1代表已锁上）
    public static string BattlePrepareGood_3 = "LDK_BattlePrepareGood_3";

    //coop 是否使用复活x1
    public static string CoopPrepareRevivalX1State = "CoopPrepareRevivalX1State";

    //用户时区-转换为小时的二进制数高32位为请求时间戳，低32位为时区值
    public static string UserTimeZone = "UserTimeZone";

    // 武器时区参数组
    public static string UserWeaponTimeZone = "UserWeaponTimeZone";

    // 章节剧情是show过 为关卡开头的剧情不弹出
    public static string ChapterStoryShowPre = "LDK_ChapterStoryShowPre_";
    /// <summary>
    /// Like ChapterStoryShowPre, this value ends in an underscore, unlike the keys that are used
    /// whole.
    /// </summary>
    public static string StoryAutoNewChapterSignPre = "LDK_StoryAutoNewChapterSignPre_";

    // 是否完成挑战之旅
    public static string IsFirstChallengeCompleted = "LDK_IsFirstChallengeCompleted";

    // 首次点击生存主界面按钮
    public static string FirstSurvivalBtnClicked = "LDK_FirstSurvivalBtnClicked";
    /// <summary>
    /// Sits next to FirstSurvivalBtnClicked as a separate first-click flag.
    /// </summary>
    public static string FirstPvPBtnClicked = "LDK_FirstPvPBtnClicked";

    // 记录活动按钮当日最后一次点击
    public static string ActivityBtnClickedDay = "ActivityBtnClickedDay";

    // 设置界面配置项Keys
    public static string SettingMusicKey = "SettingMusicKey";
    /// <summary>
    /// Paired with SettingMusicKey. Both have no "LDK_" prefix.
    /// </summary>
    public static string SettingSoundKey = "SettingSoundKey";

}
