/*
 * Nine ushort constants numbered 0x0001 to 0x0009 in declaration order. The class has no state or
 * methods, so it serves only as a place to name these values.
 */
namespace MivaFen.Uwp
{
    internal class ToolboxCollection
    {
        internal const ushort activeCategory = 0x0001;
        internal const ushort nextLine = 0x0002;
        internal const ushort manager = 0x0003;
        internal const ushort idToken = 0x0004;
        internal const ushort userDataToken = 0x0005;
        internal const ushort lastReason = 0x0006;
        internal const ushort captionMap = 0x0007;
        internal const ushort idAvailable = 0x0008;
        internal const ushort managerHandle = 0x0009;
    }

}
