/*
 * Holds integer constants only: 1, 2, 4, 8 and 16 are single bits, while 14, 224 and 65280 each
 * cover several bits.
 */
namespace MivaFen.Mono {
    class AssistantSerializer {
        internal const int syncObjectHandle = 1;
        internal const int firstNode = 2;
        internal const int nodeInstance = 4;
        internal const int handlerID = 8;
        internal const int nodeID = 14;
        internal const int lastCaption = 16;
        internal const int optionsLength = 224;
        internal const int outputList = 65280;
    }
}
