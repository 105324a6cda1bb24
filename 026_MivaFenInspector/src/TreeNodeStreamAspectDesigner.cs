/*
 * Two values, 0 and 1, so the default is firstContainer.
 */
namespace MivaFen.Inspector {
    internal enum TreeNodeStreamAspectDesigner {
        firstContainer = 0,
        activeAddress = 1,
    }
}
