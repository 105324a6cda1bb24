/*
 * Internal enumeration of five members, numbered zero through four in declaration order.
 */
using System.IO; // Stream
using System.Text; // StringBuilder

namespace MivaFen.Inspector {
    enum PackageTree {
        lineAvailable,
        managerInitialized,
        activeMessage,
        lastPropStore,
        childVariable
    }
}
