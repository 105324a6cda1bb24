/*
 * Holds flag constants: zero, single bits 0x1 to 0x40 in the low byte and 0x01000000 to 0x08000000
 * in the high byte, which combine with bitwise OR and are tested with AND. rootTimer has the same
 * value as nodePosition.
 */
namespace MivaFen.Mono
{
    internal class BuilderProvider
    {

        internal const int syncObjectHandle = 0;
        internal const int firstNode = 1;
        internal const int nodeInstance = 2;
        internal const int handlerID = 4;
        internal const int nodeID = 8;
        internal const int lastCaption = 0x10;
        internal const int optionsLength = 0x20;
        internal const int outputList = 0x40;
        internal const int nodePosition = 0x01000000;
        internal const int nodeAvailable = 0x02000000;
        internal const int colorCount = 0x04000000;
        internal const int filterHeader = 0x08000000;
        internal const int rootTimer = 0x01000000;
    }
}
