// ReSharper disable once CheckNamespace
namespace MivaFen.Wpf
{
    /// <summary>
    /// Plain data holder with thirty-six fields and no methods or validation; code reads and writes
    /// the fields directly. Each field's type fixes its range: a byte field holds 0 to 255 and a
    /// ushort field 0 to 65535, so a wider value has to be cast down by whoever writes it.
    /// </summary>
    class MenuTree
    {
        internal ushort urlList;

        internal ulong colorHeader;

        /// <summary>
        /// The only reference-typed field, it is null until something assigns it, while every
        /// numeric field starts at 0.
        /// </summary>
        internal byte[] propStoreAvailable;

        internal ushort nodeCount;

        internal ushort activeVersion;

        internal ushort keywordsCache;

        internal ushort keywordsPosition;

        internal ushort currentWrapper;

        internal ushort lastId;

        internal ushort lastPath;

        internal byte firstData;

        internal byte filterCollection;

        internal byte messageInstance;

        internal ushort currentCategory;

        internal byte variableCount;

        internal ushort optionsInitialized;

        internal ushort outputAvailable;

        internal byte optionsToken;

        internal ushort captionCount;

        internal ushort activeNode;

        internal byte captionHandle;

        internal byte uriInstance;

        internal byte dataAvailable;

        internal byte namesToken;

        internal ushort valuesCache;

        internal ulong propStoreCache;

        internal ulong firstUrl;

        internal ulong wrapperList;

        internal ulong syncObjectHandle;

        internal ushort childQuery;

        internal ulong parentReason;

        internal ulong timerEnabled;

        internal ulong valuesEnabled;

        internal ulong syncObject;

        internal ulong uriHandle;

        internal ulong optionsCollection;
    }
}
