namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Version strings are kept as constants and compiled into callers.
    /// </summary>
    internal class MemoryQueue
    {
        private const string productVersion = "15.4.0";

        internal const string managerInitialized = "15.4.0.0";
        internal const string pathHeader = "15.4.0";
    }
}
