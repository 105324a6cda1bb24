/*
 * Holds two 64-bit values and a 64-bit array behind read/write properties that only store and
 * return them, with no validation, defaults or side effects.
 */
using System;

namespace SeldaZo
{
    internal class NetworkProvider
    {
        private Int64 addressDisposed;

        private Int64 parentSession;

        private Int64[] urlDisposed;

        public NetworkProvider()
        {
        }

        internal Int64 CloseIcon
        {
            get { return this.addressDisposed; }
            set { this.addressDisposed = value; }
        }

        internal Int64 JoinMemory
        {
            get { return this.parentSession; }
            set { this.parentSession = value; }
        }

        internal Int64[] CopyAssistant
        {
            // The getter hands out the stored array reference itself, so callers share one array
            // and changes made through it are seen by every holder.
            get { return this.urlDisposed; }
            set { this.urlDisposed = value; }
        }
    }
}
