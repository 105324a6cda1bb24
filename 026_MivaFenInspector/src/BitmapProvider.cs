/*
 * Plain data holder with no methods and no initializers: unsigned 16-bit, unsigned 64-bit and byte
 * fields plus one byte array, so every number starts at zero and the array starts null until
 * something assigns them.
 */
namespace MivaFen.Inspector
{
    /// <summary>
    /// Internal, so only code in the same assembly can create or read it.
    /// </summary>
    internal class BitmapProvider
    {
        internal ushort          firstContainer;
        internal ulong           activeAddress;
        /// <summary>
        /// The only reference-type field; it stays null until assigned, so readers must check it
        /// before indexing.
        /// </summary>
        internal byte[]          userDataDisposed;
        internal ushort          currentNode;
        internal ushort          addressSet;
        internal ushort          queryHeader;
        internal ushort          addressMap;
        internal ushort          timer;
        internal ushort          managerInstance;
        internal ushort          previousContainer;
        internal byte            generatorCache;
        internal byte            userDataID;
        internal byte            handler;
        internal ushort          lockAvailable;
        internal byte            lastColor;
        internal ushort          managerLength;
        internal ushort          valuesPosition;
        internal byte            nameSet;
        internal ushort          outputLength;
        internal ushort          colorMap;
        internal byte            parentFont;
        internal byte            colorSet;
        internal byte            queryMap;
        internal byte            lastTimer;
        internal ushort          versionToken;
        /// <summary>
        /// The unsigned 64-bit fields from here on can hold values above long.MaxValue, so
        /// narrowing them to a signed or smaller type can overflow.
        /// </summary>
        internal ulong           reasonInstance;
        internal ulong           userDataCount;
        internal ulong           reasonHeader;
        internal ulong           childId;
        internal ushort          variableInstance;
        internal ulong           log;
        internal ulong           rootUserData;
        internal ulong           timerID;
        internal ulong           lockDisposed;
        internal ulong           generatorCollection;
        internal ulong           containerHandle;
    } // End structure BitmapProvider
}
