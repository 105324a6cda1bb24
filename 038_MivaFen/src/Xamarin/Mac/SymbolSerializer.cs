/*
 * Holds integer settings as static readonly fields on a struct, one of them computed from three
 * others.
 */
namespace MivaFen.Xamarin.Mac
{
    internal struct SymbolSerializer
    {
		/// <summary>
		/// Initializers run in textual order, so firstGenerator sees values already set:
		/// childManager * currentNames - nextOptions = 3 * 4 - 2 = 10.
		/// </summary>
		internal static readonly int childData = 4096,
		                                addressDisposed = 1024, sessionList = 4, nextOptions = 2, currentNames = 4,
		                                childManager = 3, rootMessage = 1, nextVariable = 16, captionID = 2,
		                                lineToken = 32, parentOutput = 4, address = 8, rootSession = 4,
		                                firstGenerator = childManager * currentNames - nextOptions;
    }
}
