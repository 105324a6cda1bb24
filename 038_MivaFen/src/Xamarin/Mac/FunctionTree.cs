/*
 * Just two members, 0 and 1; 0 is also the default value.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum FunctionTree
    {
        previousFilter = 0,
        firstValues = 1
    }
}
