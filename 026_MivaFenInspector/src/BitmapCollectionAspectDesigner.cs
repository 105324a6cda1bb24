/*
 * Nine members with implicit values zero through eight, assigned in declaration order.
 */
namespace MivaFen.Inspector
{
    enum BitmapCollectionAspectDesigner
    {
        firstContainer,
        activeAddress,
        userDataDisposed,
        currentNode,
        addressSet,
        queryHeader,
        addressMap,
        timer,
        managerInstance
    }
}
