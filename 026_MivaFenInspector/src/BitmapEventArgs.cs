/*
 * Five values numbered explicitly from zero through four.
 */
namespace MivaFen.Inspector
{
    public enum BitmapEventArgs
    {
        firstContainer = 0,
        activeAddress = 1,
        userDataDisposed = 2,
        currentNode = 3,
        addressSet = 4
    }
}
