/*
 * Declares part of an internal class, whose public parameterless constructor does nothing.
 */
namespace MivaFen.Xamarin.Mac
{
    internal partial class FunctionCollection
    {
        public FunctionCollection()
        {
        }
    }
}
