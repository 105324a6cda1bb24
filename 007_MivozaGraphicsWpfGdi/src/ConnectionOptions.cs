using System;

namespace Mivoza.Graphics.Wpf.Gdi
{
    /// <summary>
    /// Holds version strings as compile-time constants.
    /// </summary>
    internal class ConnectionOptions
    {
        private const String version = "14.1.0";

        internal const String parentSession = "14.1.0.0";

        internal const String urlDisposed = "14.1.0";
    }
}
