/*
 * Two values, 0 and 1, so default(ResourceFactoryAspectDesigner) is firstContainer.
 */
namespace MivaFen.Inspector {
    internal enum ResourceFactoryAspectDesigner {
        firstContainer = 0,
        activeAddress = 1,
    }
}
