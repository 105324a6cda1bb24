/*
 * Holds a flat record of unsigned 8-, 16- and 64-bit integer fields plus one byte array, with no
 * methods or checks of its own. Every field keeps its type default until other code in the
 * assembly assigns it.
 */
namespace MivaFen.Win
{
  class DeviceProvider
  {
    internal ushort previousMessage;
    internal ulong wrapperInitialized;
    /// <summary>
    /// The only reference-type field, so it starts as null rather than zero.
    /// </summary>
    internal byte[] fontCollection;
    internal ushort handlerDisposed;
    internal ushort windowCollection;
    internal ushort uriLength;
    internal ushort captionEnabled;
    internal ushort dataInitialized;
    internal ushort namesMap;
    internal ushort uriInstance;
    internal byte activeSession;
    internal byte activeName;
    internal byte generatorCollection;
    internal ushort nextSyncObject;
    internal byte lastReason;
    internal ushort dataPosition;
    internal ushort timerDisposed;
    internal byte activeNode;
    internal ushort fontDisposed;
    internal ushort pathHeader;
    internal byte currentId;
    internal byte cancelAvailable;
    internal byte namesToken;
    internal byte idHeader;
    internal ushort namesHeader;
    internal ulong firstValues;
    internal ulong lastOutput;
    internal ulong previousContainer;
    internal ulong optionsInstance;
    internal ushort previousSession;
    internal ulong colorHandle;
    internal ulong currentReason;
    internal ulong filterInstance;
    internal ulong pathSet;
    internal ulong filterLength;
    internal ulong captionDisposed;
  }
}
