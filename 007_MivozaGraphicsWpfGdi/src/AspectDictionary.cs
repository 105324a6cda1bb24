/*
 * Groups three version-number string constants, two of them internal, in one class.
 */
namespace Mivoza.Graphics.Wpf.Gdi
{
    class AspectDictionary
    {
        const string shortVersion = "15.4.0";

        internal const string managerInitialized = "15.4.0.0";

        internal const string pathHeader = "15.4.0";
    }
}
