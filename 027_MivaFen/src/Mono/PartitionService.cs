/*
 * A plain record of assembly-visible fields of fixed sizes (8, 16 and 64-bit unsigned values plus
 * one byte array) with no logic; other code fills and reads the fields directly.
 */
namespace MivaFen.Mono
{
    internal class PartitionService
    {
        internal ushort activeUserData;
        internal ulong generatorHandle;
        /// <summary>
        /// No constructor sets anything, so this array stays null and every number stays zero until
        /// a caller assigns them.
        /// </summary>
        internal byte[] filterList;
        internal ushort optionsToken;
        internal ushort uriMap;
        internal ushort rootVersion;
        internal ushort syncObjectCount;
        internal ushort lineCollection;
        internal ushort lastVariable;
        internal ushort syncObjectSet;
        internal byte handlerInstance;
        internal byte nextQuery;
        internal byte handlerSet;
        internal ushort pathID;
        internal byte nextFont;
        internal ushort rootLog;
        internal ushort dataInitialized;
        internal byte lastFont;
        internal ushort versionInstance;
        internal ushort lockInstance;
        internal byte lineLength;
        internal byte previousTimer;
        internal byte addressList;
        internal byte currentWrapper;
        internal ushort activeMessage;
        internal ulong rootColor;
        internal ulong categorySet;
        internal ulong parentQuery;
        internal ulong nextFilter;
        internal ushort managerInstance;
        internal ulong userDataInitialized;
        internal ulong handlerAvailable;
        internal ulong wrapperEnabled;
        internal ulong managerDisposed;
        internal ulong messageAvailable;
        internal ulong childPath;
    }
}
