/*
 * Named integer bit flags. The first four and messageCollection are single bits; childVariable
 * (0xe) equals managerInitialized | activeMessage | lastPropStore, and activeManager and
 * addressAvailable are wider masks.
 */
namespace MivaFen.Inspector
{
    class DriveInfo
    {
        internal const int lineAvailable = 1;
        internal const int managerInitialized = 2;
        internal const int activeMessage = 4;
        internal const int lastPropStore = 8;
        internal const int childVariable = 0xe;
        internal const int messageCollection = 0x10;
        internal const int activeManager = 0xe0;
        internal const int addressAvailable = 0xff00;
    }
}
