/*
 * Holds version strings as constants: two three-part values and one four-part value.
 */
namespace Mivoza.Graphics.Wpf.Gdi
{
    internal class BuilderSerializer
    {
        private const string productVersion = "15.2.1";

        internal const string childVersion = "15.2.1";

        internal const string generatorDisposed = "15.2.1.0";
    }
}
