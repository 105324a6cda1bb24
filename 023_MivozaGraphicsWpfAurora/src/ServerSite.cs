/*
 * Holds version strings as constants, and the longer one adds a fourth component.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
    using System.Resources;
    internal class ServerSite
    {
        private const string shortVersion = "15.2.1";

        internal const string generatorDisposed = "15.2.1.0";

        internal const string childVersion = "15.2.1";
    }
}
