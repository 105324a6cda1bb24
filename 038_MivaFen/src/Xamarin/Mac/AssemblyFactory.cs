/*
 * Part of a partial internal class, adding a public parameterless constructor whose body is empty.
 */
namespace MivaFen.Xamarin.Mac
{
    internal partial class AssemblyFactory
    {
        public AssemblyFactory()
		{
		}
    }
}
