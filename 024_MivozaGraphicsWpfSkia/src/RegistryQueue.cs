namespace Mivoza.Graphics.Wpf.Skia
{
    /// <summary>
    /// Version strings; the four-part form appends a zero revision.
    /// </summary>
    internal class RegistryQueue
    {
        private const string shortVersion = "15.1.1";

        internal const string nextLog = "15.1.1.0";

        internal const string versionList = "15.1.1";
    }
}
