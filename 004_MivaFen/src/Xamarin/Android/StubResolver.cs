/*
 * Gives the partial StubResolver class a public parameterless constructor that does nothing.
 */
namespace MivaFen.Xamarin.Android
{
    partial class StubResolver
    {
        public StubResolver()
        {
        }
    }
}
