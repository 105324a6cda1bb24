namespace Mivoza.Graphics.Wpf.Gdi {
    /// <summary>
    /// Holds version strings only; nothing in this class reads them.
    /// </summary>
    internal class EmulatorLoader {
        private const string productVersion = "15.0.0";
        internal const string keywordsDisposed = "15.0.0.0";
        internal const string filterID = "15.0.0";
    }
}
