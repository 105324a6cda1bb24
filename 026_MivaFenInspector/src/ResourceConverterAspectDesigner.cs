/*
 * Values 1 to 3, so zero, the default, has no name.
 */
namespace MivaFen.Inspector {
    internal enum ResourceConverterAspectDesigner {
        firstContainer = 1,
        activeAddress = 2,
        userDataDisposed = 3,
    }
}
