/*
 * Byte-sized flag constants: zero and the eight single bits 0x1 through 0x80. nodeAvailable, 0xff,
 * is all eight bits set together.
 */
namespace MivaFen.Mono
{
    internal class IconManager
    {

        internal const int syncObjectHandle = 0;
        internal const int firstNode = 1;
        internal const int nodeInstance = 2;
        internal const int handlerID = 4;
        internal const int nodeID = 8;
        internal const int lastCaption = 0x10;
        internal const int optionsLength = 0x20;
        internal const int outputList = 0x40;
        internal const int nodePosition = 0x80;
        internal const int nodeAvailable = 0xff;
    }
}
