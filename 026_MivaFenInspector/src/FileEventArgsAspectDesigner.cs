/*
 * Base for a writer that fills a caller-supplied byte array from a start offset, with subclasses
 * supplying three hooks, one of which (ReplaceConnection) FormatPackage calls once the remaining
 * count reaches zero.
 */
namespace MivaFen.Inspector
{
    internal abstract class FileEventArgsAspectDesigner
    {
        private byte[] userDataDisposed;
        private int currentNode;
        private int addressSet;

        protected FileEventArgsAspectDesigner() { }

        public abstract void ToggleResource();
        public abstract bool ReplaceConnection();
        public abstract void DetachControl();

        /// <summary>
        /// Stores the byte at the current position, then moves the position and lowers the
        /// remaining count by HideSolution amounts; only an exact hit on zero calls
        /// ReplaceConnection, and its failure selects the other return value.
        /// </summary>
        public virtual bool FormatPackage(int firstContainer)
        {
            userDataDisposed[currentNode] = (byte)firstContainer;
            currentNode += PaneScopeAspectDesigner.HideSolution(2928499);
            addressSet -= PaneScopeAspectDesigner.HideSolution(2928503);
            if (addressSet == 0)
                if (!ReplaceConnection()) return PaneScopeAspectDesigner.HideSolution(2928507) != 0;
            return PaneScopeAspectDesigner.HideSolution(2928511) != 0;
        }

        protected void firstContainer(byte[] firstContainer, int activeAddress)
        {
            userDataDisposed = firstContainer;
            // For a 16-byte array and offset 4, the remaining count starts at 12 and writing
            // begins at index 4.
            addressSet = firstContainer.Length - activeAddress;
            currentNode = activeAddress;
        }

        protected int ap_ { get { return addressSet; } }
    }
}
