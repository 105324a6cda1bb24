/*
 * Public enum of 0 to 2 whose zero default is firstContainer.
 */
namespace MivaFen.Inspector {
    public enum SelectionContext {
        firstContainer = 0,
        activeAddress = 1,
        userDataDisposed = 2,
    }
}
