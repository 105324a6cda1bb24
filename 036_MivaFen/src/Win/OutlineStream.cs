/*
 * Mutable holder of internal fields with no methods: flags, unsigned and signed counters, and one
 * BitmapLoader and four MemorySerializer references, which stay null until assigned.
 */
using System;

namespace MivaFen.Win
{
    internal class OutlineStream
    {
        internal Boolean previousMessage;

        internal Boolean wrapperInitialized;

        internal Int32 fontCollection;

        internal BitmapLoader handlerDisposed;

        internal UInt32 windowCollection;

        internal UInt32 uriLength;

        internal MemorySerializer captionEnabled;

        internal MemorySerializer dataInitialized;

        internal MemorySerializer namesMap;

        internal MemorySerializer uriInstance;

        internal Int32 activeSession;

        internal bool generatorCollection;

        /// <summary>
        /// Both byte arrays are allocated per instance, eight and four bytes long, and start
        /// zero-filled.
        /// </summary>
        internal Byte[] activeName = new byte[8];

        internal byte[] nextSyncObject = new byte[4];
    }
}
