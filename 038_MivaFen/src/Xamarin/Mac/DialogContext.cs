/*
 * A plain mutable record of internal fields, mostly byte, ushort and ulong numbers plus one byte
 * array. It has no constructor logic or methods, so other code in the assembly reads and writes
 * the fields directly, and each one starts at zero until it is assigned.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class DialogContext
    {
        internal ushort previousFilter;
        internal ulong firstValues;
        /// <summary>
        /// This is the only reference-typed field, so unlike the numeric ones it is null rather
        /// than zero until a caller assigns an array.
        /// </summary>
        internal byte[] lockHandle;
        internal ushort nextPath;
        internal ushort childManager;
        internal ushort variableDisposed;
        internal ushort urlPosition;
        internal ushort parentPropStore;
        internal ushort valuesAvailable;
        internal ushort lineCache;
        internal byte syncObjectPosition;
        internal byte lockInitialized;
        internal byte childVersion;
        internal ushort currentValues;
        internal byte previousNames;
        internal ushort firstPropStore;
        internal ushort propStorePosition;
        internal byte activeSession;
        internal ushort nextCaption;
        internal ushort containerAvailable;
        internal byte previousOptions;
        internal byte handlerInstance;
        internal byte logMap;
        internal byte firstSession;
        internal ushort nameLength;
        internal ulong outputLength;
        internal ulong variablePosition;
        internal ulong nodeDisposed;
        internal ulong lockCount;
        internal ushort colorDisposed;
        internal ulong pathID;
        internal ulong colorHeader;
        internal ulong caption;
        internal ulong variableHandle;
        internal ulong captionToken;
        internal ulong valuesEnabled;
    }
}
