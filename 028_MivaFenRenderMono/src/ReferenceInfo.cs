/*
 * Holds five double values as a plain mutable record with no behaviour of its own.
 */
namespace MivaFen.Render.Mono
{
    internal class ReferenceInfo
    {
        internal double idHeader;

        internal double windowCount;

        internal double sessionCache;

        internal double rootGenerator;

        internal double valuesList;
    }
}
