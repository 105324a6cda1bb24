/*
 * Holds two Single values and an Int32. Both constructors are private, so only code inside the
 * class can create an instance; the Int32 is 0 when omitted.
 */
using System;
namespace MivaFen.Inspector {
    internal class ProcessSite {
#pragma warning disable 414
        internal Single lineAvailable;
        internal Single managerInitialized;
        internal Int32 activeMessage;
        private ProcessSite() {
        }
        private ProcessSite(Single lineAvailable, Single managerInitialized, Int32 activeMessage = 0) {
            this.lineAvailable = lineAvailable;
            this.managerInitialized = managerInitialized;
            this.activeMessage = activeMessage;
        }
    }
}
