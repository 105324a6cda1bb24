/*
 * Three consecutive values from 0, so the default is firstContainer.
 */
namespace MivaFen.Inspector {
    internal enum ViewSite {
        firstContainer = 0,
        activeAddress = 1,
        userDataDisposed = 2,
    }
}
