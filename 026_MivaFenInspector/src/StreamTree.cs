/*
 * Public enum with two values, whose zero default is firstContainer.
 */
namespace MivaFen.Inspector {
    public enum StreamTree {
        firstContainer = 0,
        activeAddress = 1,
    }
}
