/*
 * Seven sequential values from minus one to five, with zero (activeAddress) as the default.
 */
namespace MivaFen.Inspector
{
    enum AspectDesignerAspectDesigner
    {
        firstContainer = -1,
        activeAddress = 0,
        userDataDisposed = 1,
        currentNode = 2,
        addressSet = 3,
        queryHeader = 4,
        addressMap = 5
    }
}
