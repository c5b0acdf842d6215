/// <summary>
/// pvpManager through gveManager take 0 to 4, and later members jump to 10, 150 and 400.
/// </summary>
public enum ManagerNetID
{
    pvpManager,
    eotManager,
    roomManger,
    notifyMsgManager,
    gveManager,
    obstacleManager = 10,
    pvpItemsManager = 150,
    pvpBunker = 400
}
