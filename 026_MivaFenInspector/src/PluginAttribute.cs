/*
 * Declares three integer constants with the values 0, 1 and 2.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector {
    class PluginAttribute {
        internal const int lineAvailable = 0;
        internal const int managerInitialized = 1;
        internal const int activeMessage = 2;
    }
}
