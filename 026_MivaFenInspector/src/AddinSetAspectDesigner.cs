/*
 * Three values numbered zero to two, with zero as the default.
 */
namespace MivaFen.Inspector
{
    enum AddinSetAspectDesigner
    {
        firstContainer = 0,
        activeAddress = 1,
        userDataDisposed = 2
    }
}
