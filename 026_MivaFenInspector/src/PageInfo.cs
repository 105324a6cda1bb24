namespace MivaFen.Inspector
{
    /// <summary>
    /// Version strings kept as compile-time constants.
    /// </summary>
    internal class PageInfo
    {
        private const string firstContainer = "14.1.0";
        internal const string activeAddress = "14.1.0.1";
        internal const string userDataDisposed = "14.1.0";
    }
}
