/*
 * Static configuration for the client: server addresses, network timings and limits, channel
 * names, database file names and password, analytics keys and local cache folders. Every server
 * address is computed on each access from GameServerUrl, so they all change together. HTTP roots
 * drop its trailing slash, and TCP hosts keep only the host. DBManager takes the database names,
 * the password and isHotUpdata from here. ConditionalHideAttribute only stores a source field name
 * and two flags.
 */
using Ixvovik;
using UnityEngine;

namespace Ixvovik
{
    /// <summary>
    /// 游戏常量
    /// </summary>
    public class CommonConstants
    {
        // The game's servers are one server here (its stand-in): the setting GAME_SERVER_URL (environment, default
        // http://127.0.0.1:8099/; HttpManager's base too). Every address of the game's servers below follows it.
        public static string GameServerUrl
        {
            get { return (System.Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8099").TrimEnd('/') + "/"; }
        }

        public static readonly string STRING_GAME_VERSION = "1.0.4";

        #region 环境常量

        public static readonly float ENV_SETTING_PING_INTERVAL = 5;
        public static readonly float ENV_SETTING_TCP_RECONNECT_INTERVAL = 5;
        public static readonly float ENV_SETTING_HTTP_TIMEOUT = 10;
        public static readonly int ENV_SETTING_HTTP_MAX_CONCURRENT_CONNECT = 3;

        // 网络环境后台地址定义
        public static string ENV_SETTING_DEV_HTTP_SERVER_ROOT { get { return GameServerUrl.TrimEnd('/'); } }
        public static string ENV_SETTING_DEV_TCP_SERVER { get { return new System.Uri(GameServerUrl).Host; } }
        public static readonly int ENV_SETTONG_DEV_TCP_PORT = 8888;

        /// <summary>
        /// The QA and production variants below use the same expressions as the dev ones, so every
        /// environment resolves to one server.
        /// </summary>
        public static string ENV_SETTING_QA_HTTP_SERVER_ROOT { get { return GameServerUrl.TrimEnd('/'); } }
        public static string ENV_SETTING_QA_TCP_SERVER { get { return new System.Uri(GameServerUrl).Host; } }
        public static readonly int ENV_SETTONG_QA_TCP_PORT = 8888;

        public static string ENV_SETTING_PROD_HTTP_SERVER_ROOT { get { return GameServerUrl.TrimEnd('/'); } }
        public static string ENV_SETTING_PROD_TCP_SERVER { get { return new System.Uri(GameServerUrl).Host; } }
        public static readonly int ENV_SETTONG_PROD_TCP_PORT = 8888;
        public static string ENV_SETTING_PROD_ANDRIUD_HTTP_SERVER_ROOT { get { return GameServerUrl.TrimEnd('/'); } }
        public static string ENV_SETTING_PROD_ANDRIUD_TCP_SERVER { get { return new System.Uri(GameServerUrl).Host; } }
        public static readonly int ENV_SETTONG_PROD_ANDRIUD_TCP_PORT = 8888;

        /// <summary>
        /// 使用HttpServerRoot来对android和iOS做区分
        /// </summary>
        public static string HTTPServerRoot
        {
            get
            {
                // Only Android takes the Android root; iOS, desktop and the editor take the
                // production root, which resolves to the same value.
                if (Application.platform == RuntimePlatform.Android)
                {
                    return ENV_SETTING_PROD_ANDRIUD_HTTP_SERVER_ROOT;
                }
                else
                {
                    return ENV_SETTING_PROD_HTTP_SERVER_ROOT;
                }
            }
        }

        #endregion


        public static string ENV_SETTING_INTERNAL_CRASHREPORT_SERVER { get { return GameServerUrl + "crash/report"; } }
        

        /// <summary>
        /// 游戏热更版本号检测URL
        /// </summary>
        public static string RES_VERSION_URL { get { return GameServerUrl + "version/main"; } }
        /// <summary>
        /// 静态文件URL（主要是iOS 用）
        /// </summary>
        public static string RES_STATIC_URL { get { return GameServerUrl + "static/"; } }

        /// <summary>
        /// 游戏热更资源地址
        /// </summary>
        public static string RES_URL { get { return GameServerUrl + "hotdata/"; } }

        /// <summary>
        /// 热更新状态标志
        /// </summary>
        public static bool isHotUpdata = false;

        //talkingdata 注册用的key
        public static readonly string STRING_TALKINGDATA_APPID = "YOUR_TALKINGDATA_APP_ID";
        public static readonly string STRING_TALKINGDATA_APPID_QA = "YOUR_TALKINGDATA_APP_ID";

        #region 基础参数
        #region 渠道信息
        public static readonly string STRING_CHANNEL_OFFICIAL_IOS = "official_app_store";
        public static readonly string STRING_CHANNEL_OFFICIAL_ANDROID = "official_google_play";

        public static readonly string STRING_CHANNEL_QA_IOS = "QA_app_store";
        public static readonly string STRING_CHANNEL_QA_ANDROID = "QA_google_play";

        #endregion

        // 目前的线上环境db
        public static readonly string NET_DATA_DB = @"/DB/data.db";
        // 离线单机数据库
        public static readonly string SINGLE_DATA_DB = @"/DB/data.db";
        /// <summary>
        /// DBManager picks this name when it is not in network mode and its encryption flag is 1.
        /// The network and offline unlocked names are the same path, so network mode changes the
        /// file only when encryption is on.
        /// </summary>
        public static readonly string SINGLE_DATA_DB_LOCK = @"/DB/data_lock.db";
        // 玩家数据库
        public static readonly string PLAYER_DB = @"player.db";
        /// <summary>
        /// Player names have no leading slash because DBManager appends them after "/DB/".
        /// </summary>
        public static readonly string PLAYER_DB_LOCK = @"player_lock.db";
        // 数据库加密密码
        public static string PASSWORD = "YOUR_DB_PASSWORD";
        #endregion

        public static readonly string GAME_NAME = "sniper";

        #region 渠道服务器
        public static string TALKINGDATA_CHANNEL_ID
        {
            get
            {
                // Both branches return the QA channel strings; the official channel constants are
                // not chosen here.
                if (Application.platform == RuntimePlatform.Android)
                {
                    return STRING_CHANNEL_QA_ANDROID;
                }
                else
                {
                    return STRING_CHANNEL_QA_IOS;
                }
            }
        }
        #endregion

        #region TalkingDataID
        public static string TalkingDataID
        {
            // Returns the non-QA constant; both ID constants hold the same string.
            get { return STRING_TALKINGDATA_APPID; }
        }
        #endregion

        #region
        public static readonly string STRING_ADJUST_APP_TOKEN = "YOUR_ADJUST_APP_TOKEN";
        #endregion

        #region loadingUI用到的下载图片的保存路径
        /// <summary>
        /// These three paths are computed once when the class is initialised. Unity allows
        /// Application.persistentDataPath only on the main thread, so the first use of
        /// CommonConstants must happen there.
        /// </summary>
        public static readonly string STRING_LOADINGBG_SAVEPATH = Application.persistentDataPath + "/Res/LoadingPics/";
        #endregion

        #region 广告图片下载到本地路径
        public static readonly string STRING_ADVERTISE_PIC_SAVEPATH = Application.persistentDataPath + "/Res/AdvertisePics/";
        #endregion

        #region platform玩家空s缓存图片
        public static readonly string STRING_PLAYERICON_SAVEPATH = Application.persistentDataPath + "/Res/PlayerIcon/";
        #endregion

        #region android是否需要下载obb
        public static bool AndroidOBBSupport()
        {
            // Returns false on every platform.
            return false;
        }
        #endregion

    }
}

#region 跨平台属性
/// <summary>
/// Allowed on classes, structs, properties and fields, and inherited by subclasses of a marked
/// class.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Class |
System.AttributeTargets.Struct | System.AttributeTargets.Property |
System.AttributeTargets.Field, Inherited = true)
]
public class ConditionalHideAttribute : UnityEngine.PropertyAttribute
{
    public string ConditionalSourceField = "";
    public bool HideInInspector = false;
    public bool Inverse = false;
    /// <summary>
    /// No constructor sets this second source field; it is assigned only by name where the
    /// attribute is applied, and it stays empty otherwise.
    /// </summary>
    public string ConditionalSourceField2 = "";

    public ConditionalHideAttribute(string conditionalSourceField)
    {
        ConditionalSourceField = conditionalSourceField;
        HideInInspector = false;
        Inverse = false;
    }

    public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector)
    {
        ConditionalSourceField = conditionalSourceField;
        HideInInspector = hideInInspector;
        Inverse = false;
    }

    /// <summary>
    /// The shorter constructors are this one with the missing flags fixed to false.
    /// </summary>
    public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector, bool inverse)
    {
        ConditionalSourceField = conditionalSourceField;
        HideInInspector = hideInInspector;
        Inverse = inverse;
    }
}
#endregion
