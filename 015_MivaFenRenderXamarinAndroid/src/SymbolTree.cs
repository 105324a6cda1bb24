/*
 * Names three values, numbered 0, 1 and 2 in declaration order.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal enum SymbolTree
    {
        activeOptions,

        sessionHeader,

        managerLength
    }
}
