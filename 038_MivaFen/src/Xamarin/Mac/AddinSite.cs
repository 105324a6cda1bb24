/*
 * Holds node state as a set of assembly-visible fields: flags, 16-bit counts and sizes,
 * single-byte markers, 64-bit handles and a path byte array. The class has no methods, constructor
 * logic or checks, so callers set and read every field directly.
 */
#pragma warning disable

using System;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Being a class, instances are shared by reference, so a change made through one holder is
    /// seen by every other.
    /// </summary>
    internal class AddinSite
    {
        internal ushort Flags;

        internal ulong AddinTree;

        /// <summary>
        /// Nothing in this class ties the length of Path to PathLength or ByteSize.
        /// </summary>
        internal byte[] Path;

        internal ushort PathLength;

        internal ushort ByteSize;

        internal ushort ChildCount;

        internal ushort FirstChild;

        internal ushort CacheLength;

        internal ushort CacheSize;

        internal ushort ContainerPathCacheLength;

        internal byte NeededLastUpdate;

        internal byte Enabled;

        internal byte EnabledFirstElement;

        internal ushort Version;

        internal byte IsDir;

        internal ushort BfdHash;

        internal ushort ValuesCount;

        internal byte DisabledChange;

        internal ushort AddinsLoaded;

        internal ushort SoCacheSize;

        internal byte LazyAddinsDetected;

        internal byte AddinLoaded;

        internal byte TreeIsWrongFormated;

        internal byte Locked;

        internal ushort NSonSCache;

        internal ulong SoCache;

        internal ulong SonsArray;

        internal ulong Sons;

        internal ulong ParentContainer;

        internal ushort ValuesCountSoCache;

        internal ulong NodeHash;

        internal ulong NodeHeader;

        internal ulong ValuesId;

        internal ulong ChildContainer;

        internal ulong UserDataHandle;

        internal ulong UserData;
    };


}
