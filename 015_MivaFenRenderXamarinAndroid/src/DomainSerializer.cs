/*
 * Keeps three version strings as constants, two of them visible across the assembly.
 */
namespace MivaFen.Render.Xamarin.Android
{

    internal class DomainSerializer
    {
        private const string fileVersion="10.2.1";

        internal const string lastHandler="10.2.1.1";

        internal const string pathList="10.2.1";
    }

}
