/*
 * Declares a class with no methods that holds only an integer field and a VectorSet field, both
 * visible across the assembly.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class DiskResolver
    {
        internal int dataAvailable;

        internal VectorSet wrapperEnabled;
    }
}
