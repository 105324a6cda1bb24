/*
 * Public enum numbered implicitly from 1, so timer is 8 and zero is unnamed.
 */
namespace MivaFen.Inspector {
    public enum SymbolOptions {
        firstContainer = 1,
        activeAddress,
        userDataDisposed,
        currentNode,
        addressSet,
        queryHeader,
        addressMap,
        timer,
    }
}
