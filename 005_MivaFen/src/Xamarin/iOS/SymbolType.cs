/*
 * Sealed, with only a private constructor, so no other class can create or derive from it.
 */
namespace MivaFen.Xamarin.iOS
{
    internal sealed class SymbolType
    {
        private SymbolType()
        {
        }
    }
}
