/*
 * Values 0 to 3; ViewListAspectDesigner.ToggleResource takes this type as its parameter.
 */
namespace MivaFen.Inspector {
    internal enum ToolboxLoaderAspectDesigner {
        firstContainer = 0,
        activeAddress = 1,
        userDataDisposed = 2,
        currentNode = 3,
    }
}
