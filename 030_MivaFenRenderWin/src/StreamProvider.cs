/*
 * Defines three named values, numbered 0, 1 and 2 in declaration order.
 */
namespace MivaFen.Render.Win
{
    internal enum StreamProvider
    {
        firstName,
        querySet,
        addressDisposed
    }
}
