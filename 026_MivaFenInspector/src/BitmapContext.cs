/*
 * Five values starting at zero, each later member taking the next implicit value.
 */
namespace MivaFen.Inspector
{
    public enum BitmapContext
    {
        firstContainer = 0,
        activeAddress,
        userDataDisposed,
        currentNode,
        addressSet,
    }
}
