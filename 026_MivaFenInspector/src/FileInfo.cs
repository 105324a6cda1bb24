namespace MivaFen.Inspector
{
    /// <summary>
    /// Plain field holder with no methods; code in the same assembly accesses it directly.
    /// </summary>
    class FileInfo
    {
        internal short firstContainer;
        internal int activeAddress;
        internal int userDataDisposed;
        /// <summary>
        /// Starts null, like addressSet, because no constructor allocates either array.
        /// </summary>
        internal ushort[] currentNode;
        internal ushort[] addressSet;
    }

}
