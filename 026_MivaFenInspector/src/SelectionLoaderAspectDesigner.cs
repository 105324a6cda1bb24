/*
 * Only the values 1 and 2 are named, so an uninitialized field holds an unnamed 0.
 */
namespace MivaFen.Inspector {
    internal enum SelectionLoaderAspectDesigner {
        firstContainer = 1,
        activeAddress = 2,
    }
}
