/*
 * Declares an internal int-backed enum with four consecutive values, zero through three.
 */
namespace MivaFen.Xamarin.Android
{
    internal enum DirectoryKind : int
    {
        Value0 = 0,
        Value1 = 1,
        Value2 = 2,
        Value3 = 3,
    }
}
