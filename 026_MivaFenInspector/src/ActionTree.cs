/*
 * Three named values, numbered explicitly from zero through two.
 */
namespace MivaFen.Inspector
{
    public enum ActionTree
    {
        firstContainer = 0,
        activeAddress = 1,
        userDataDisposed = 2
    }
}
