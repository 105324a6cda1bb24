/*
 * Public enum with the two values 0 and 1, whose default is firstContainer.
 */
namespace MivaFen.Inspector {
    public enum StreamCollection {
        firstContainer = 0,
        activeAddress = 1,
    }
}
