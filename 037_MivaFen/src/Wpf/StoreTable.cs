/*
 * Two fixed instances act as distinct markers; the private constructor prevents creating others.
 */
namespace MivaFen.Wpf
{
    internal sealed class StoreTable
    {
        private StoreTable()
        {
        }

        internal static readonly StoreTable logPosition = new StoreTable();
        internal static readonly StoreTable managerInitialized = new StoreTable();
    }
}
