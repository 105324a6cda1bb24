/*
 * Implicit numbering from 1 makes activeAddress 2 and so on, up to queryHeader 6.
 */
namespace MivaFen.Inspector {
    internal enum PackageEditorAspectDesigner {
        firstContainer = 1,
        activeAddress,
        userDataDisposed,
        currentNode,
        addressSet,
        queryHeader
    }
}
