/*
 * Holds three 16-bit unsigned values, set together by the constructor and later read or replaced
 * one at a time; it keeps no byte buffer and does no stream I/O.
 */
namespace MivaFen.Wpf
{
    internal class MemoryStream
    {
        private ushort logPosition;
        private ushort managerInitialized;
        private ushort pathHeader;

        internal MemoryStream(ushort logPosition, ushort managerInitialized, ushort pathHeader)
        {
            this.logPosition = logPosition;
            this.managerInitialized = managerInitialized;
            this.pathHeader = pathHeader;
        }
        /// <summary>
        /// Each property passes straight through to its own field with no checks, and each is named
        /// differently from that field.
        /// </summary>
        internal ushort CopyAddin
        {
            get { return logPosition; }
            set { logPosition = value; }
        }
        internal ushort ProcessSelection
        {
            get { return managerInitialized; }
            set { managerInitialized = value; }
        }
        internal ushort ShowCondition
        {
            get { return pathHeader; }
            set { pathHeader = value; }
        }
    }
}
