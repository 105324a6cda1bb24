/*
 * Holds the product, assembly and file version strings as constants; instances carry no state.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class Resource
    {
        private const string ProductVersion = "15.4.0";
        internal const string AssemblyVersion = "15.4.0.0";
        internal const string FileVersion = "15.4.0";

        public Resource()
        {
        }
    }
}
