namespace Ixvovik
{
    // What a NetworkTcp callback reports on.
    public enum NetworkState
    {
        Connect,
        Send,
        Receive,
        Close,
    }

    // The state of NetworkTcpSession's link, set from the socket threads and acted on once a frame.
    public enum ConnectState
    {
        None,
        Connection,
        Success,
        Fail,
        Running,
        Close,
    }
}
