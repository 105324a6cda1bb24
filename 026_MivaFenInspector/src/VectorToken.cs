/*
 * Public enum with the two values 0 and 1, defaulting to firstContainer.
 */
namespace MivaFen.Inspector {
    public enum VectorToken {
        firstContainer = 0,
        activeAddress = 1,
    }
}
