/*
 * Plain record of header values that PageTree.PreferenceData fills one field at a time, in
 * declaration order, from a binary metrics stream. PageTree then uses captionCache, lastUrl and
 * nextVariable as stream offsets, rootWindow and sessionDisposed as the first and last character
 * codes, and addressAvailable, idAvailable, managerEnabled and nextWrapper for metrics and the
 * fixed-pitch test.
 */
namespace MivaFen.Inspector
{
    internal class ComponentHelper
    {
        internal ushort lineAvailable;
        internal ulong managerInitialized;
        internal byte[] activeMessage;
        internal ushort lastPropStore;
        internal ushort childVariable;
        internal ushort messageCollection;
        internal ushort activeManager;
        internal ushort addressAvailable;
        internal ushort lockMap;
        internal ushort rootUri;
        internal byte currentName;
        internal byte categoryEnabled;
        internal byte childAddress;
        internal ushort logHeader;
        internal byte sessionEnabled;
        internal ushort dataHeader;
        internal ushort categorySet;
        internal byte nextWrapper;
        internal ushort managerEnabled;
        internal ushort idAvailable;
        /// <summary>
        /// Byte-typed, so the character range it bounds together with sessionDisposed always stays
        /// within 0 to 255.
        /// </summary>
        internal byte rootWindow;
        internal byte sessionDisposed;
        internal byte firstPath;
        internal byte lineHeader;
        internal ushort reasonPosition;
        internal ulong nameCount;
        internal ulong currentCategory;
        internal ulong currentSyncObject;
        internal ulong pathCount;
        internal ushort windowSet;
        internal ulong captionCache;
        internal ulong lastUrl;
        internal ulong childContainer;
        internal ulong keywordsLength;
        internal ulong generatorSet;
        internal ulong nextVariable;
    }
}
