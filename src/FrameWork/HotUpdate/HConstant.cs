/*
 * Shared names, file names and server addresses for the hot-update flow. SERVIER_GAME_VERSION is
 * the one value changed at run time: it is written once the server version is fetched and read
 * when download URLs are built.
 */
namespace FrameWork.HotUpdate
{
    public static class HConstant
    {
        /// <summary>
        /// Used by HUtils.DataPath as the folder under the platform's data root.
        /// </summary>
        public const string GAME_NAME = "Sniper";
        /// <summary>
        /// 游戏版本信息key
        /// </summary>
        public const string Game_Version = "gameVersion";
        /// <summary>
        /// 默认更新版本  0.0.1
        /// </summary>
        public const string Game_Default_Version = "0.0.1";

        /// <summary>
        /// 网络资源更新地址 
        /// </summary>
        public static string WEB_ASSETS_BUNDLE_URL { get { return Ixvovik.CommonConstants.GameServerUrl + "assets/"; } }

        /// <summary>
        /// Extraction and GetCurrentGameVersion spell out the same file name as a literal, so a
        /// change here does not reach them.
        /// </summary>
        public const string VERSION_TXT = "version.txt";
        /// <summary>
        /// 服务器当前游戏版本 服务器版本为准
        /// </summary>
        public static string SERVIER_GAME_VERSION = string.Empty;
        /// <summary>
        /// 服务器版本访问接口
        /// </summary>
        public static string SERVICE_GAME_VERSION_URL { get { return Ixvovik.CommonConstants.GameServerUrl + "assets-version/main"; } }
        /// <summary>
        /// 包内数据对比列表
        /// </summary>
        public static string FIRST_PACKAGE_FILE_LIST = "files.txt";
        /// <summary>
        /// 网络资源对比列表
        /// </summary>
        public static string UPDATE_RESOURCE_FILE_LIST = "hotFiles.txt";


        public static string CHAPTER_DOWNLOAD_LIST_FILE = "chapter_download_list.txt";
        public static string WEAPON_DOWNLOAD_LIST_FILE = "weapon_download_list.txt";

        /// <summary>
        /// Folder prefixes relative to HUtils.DataPath; ResMgr joins PATH_SCENE with a lower-cased
        /// scene name, giving DataPath + "scene/level1" for a scene named Level1.
        /// </summary>
        public static string PATH_AI = "ai/";
        public static string PATH_SCENE = "scene/";
        public static string PATH_Weapon = "weapon/";

    }
}
