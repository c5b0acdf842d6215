/*
 * Declares the hot-update enums for cache kind, download kind, failure code and update event; none
 * sets values, so each member's value is its position.
 */
namespace FrameWork.HotUpdate
{
    public enum CacheType
    {
        Resident,
        Temp,
    }

    public enum DownLoadType
    {
        None,
        Chapter,
        Weapon,
    }

    public enum DownloadFaildCode
    {
        NetworkSpeedTolower,
        NetworkNormal,
    }

    public enum HotUpdateEvent
    {
        OnUpdateStart,
        OnUpdating,
        OnUpdateComplete,
        OnUpdateFaild,
    }
}
