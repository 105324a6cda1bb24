/*
 * Holds a bit count and a byte array that MenuItemSet.PrintTeltanex sizes to two to that power.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class ContextTable
    {
        internal int sessionCount;
        internal byte[] activePath;
    }
}
