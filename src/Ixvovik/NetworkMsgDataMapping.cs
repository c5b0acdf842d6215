/*
 * Declares a class whose only member is a private MemoryStream created with each instance.
 */
using System.IO;

namespace Ixvovik
{
    public class NetworkMsgDataMapping
    {
        private MemoryStream _stream = new MemoryStream();
    }
}
