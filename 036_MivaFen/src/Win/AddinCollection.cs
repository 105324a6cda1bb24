/*
 * Mutable holder of internal fields with no methods; each field starts at false, zero or null.
 */
using System;

namespace MivaFen.Win
{
    internal class AddinCollection
    {
        internal bool previousMessage;

        internal DomainQueue wrapperInitialized;

        internal Int32 fontCollection;

        internal Int32 handlerDisposed;

        internal Boolean windowCollection;

        /// <summary>
        /// Each instance gets its own zero-filled four-byte array.
        /// </summary>
        internal Byte[] uriLength = new Byte[4];
    }
}
