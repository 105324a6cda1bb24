/*
 * Public enum with the three values 0 to 2, so default(OutlineManager) is firstContainer.
 */
namespace MivaFen.Inspector {
    public enum OutlineManager {
        firstContainer = 0,
        activeAddress = 1,
        userDataDisposed = 2,
    }
}
