/*
 * Mutable holder of internal fields with no methods; the numbers start at zero and the
 * FormResolver reference at null.
 */
using System;

namespace MivaFen.Win
{
    internal class DriveLoader
    {
        internal Int32 previousMessage;
        internal Int32 wrapperInitialized;
        internal Int32 fontCollection;

        internal Int32 handlerDisposed;
        
        internal FormResolver windowCollection;

        internal Byte uriLength;
    }
}
