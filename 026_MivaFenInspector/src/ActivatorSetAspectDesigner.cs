/*
 * Six sequential values starting at minus one, so the default value zero maps to activeAddress.
 */
namespace MivaFen.Inspector
{
    public enum ActivatorSetAspectDesigner
    {
        firstContainer = -1,
        activeAddress = 0,
        userDataDisposed = 1,
        currentNode = 2,
        addressSet = 3,
        queryHeader = 4
    }
}
