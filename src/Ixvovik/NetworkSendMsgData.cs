/*
 * Pairs an integer message type with an untyped data object for sending.
 */
namespace Ixvovik
{
    public class NetworkSendMsgData
    {
        public int _type;
        public object _data;
    }
}
