/// <summary>
/// Explicit codes are 1, 2, 4 and 10, so 0 and 3 name no member.
/// </summary>
public enum NotifyMsgType
{
    PvpInviteFriend = 1,
    GvEInviteFriend,
    SyncData = 4,
    Chat = 10
}
