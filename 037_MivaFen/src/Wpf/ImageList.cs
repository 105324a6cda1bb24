/*
 * Holds the chunk type codes that ReferenceType compares with the identifier read before each PNG
 * chunk.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;


namespace MivaFen.Wpf
{
    internal class ImageList
    {
        internal const int generator = 0x49484452;
        internal const int currentManager = 0x504C5445;
        internal const int parentAddress = 0x49444154;
        internal const int syncObjectLength = 0x49454E44;
        internal const int childName = 0x74524E53;
    }
}
