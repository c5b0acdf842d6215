/*
 * String keys that tag worker-thread events and their completion notices, matched in
 * GameLauncher's download callback.
 */
using UnityEngine;

namespace HotUpdate
{
    public class NotiConst
    {
        public const string UPDATE_MESSAGE = "UpdateMessage";
        public const string UPDATE_EXTRACT = "UpdateExtract";
        public const string UPDATE_DOWNLOAD = "UpdateDownload";
        public const string UPDATE_PROGRESS = "UpdateProgress";
    }
}
