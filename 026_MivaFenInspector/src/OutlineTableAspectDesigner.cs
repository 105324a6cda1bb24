/*
 * Values 1 through 5 with no zero member, so an unset field holds an unnamed value.
 */
namespace MivaFen.Inspector {
    internal enum OutlineTableAspectDesigner {
        firstContainer = 1,
        activeAddress = 2,
        userDataDisposed = 3,
        currentNode = 4,
        addressSet = 5,
    }
}
