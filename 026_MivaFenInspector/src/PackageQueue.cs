/*
 * Public enumeration of four members, valued zero through three in declaration order.
 */
using System.Text; // StringBuilder

namespace MivaFen.Inspector {
    public enum PackageQueue {
        lineAvailable,
        managerInitialized,
        activeMessage,
        lastPropStore
    }
}
