/*
 * Mutable holder of internal fields: three flags, an integer and a per-instance zero-filled
 * eight-byte array.
 */
using System;

namespace MivaFen.Win
{
    internal class RegistryProvider
    {
        internal bool previousMessage;

        internal int wrapperInitialized;

        internal bool fontCollection;

        internal bool handlerDisposed;

        internal Byte[] windowCollection = new Byte[8];
    }
}
