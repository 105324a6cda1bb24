/*
 * Five values numbered one through five, so zero matches no member.
 */
namespace MivaFen.Inspector
{
    enum BitmapListAspectDesigner
    {
        firstContainer = 1,
        activeAddress = 2,
        userDataDisposed = 3,
        currentNode = 4,
        addressSet = 5
    }
}
