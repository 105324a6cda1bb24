/*
 * Two record holders. ToolboxProvider pairs a PaneToken with a SelectionEventArgs and prints as
 * the token. SelectionEventArgs reads itself from a stream as two ushort values followed by a
 * ushort array whose length is the second value.
 */
using System.IO;
namespace MivaFen.Inspector
{
    internal class ToolboxProvider : XmlFileQueue
    {
        private PaneToken dataInstance;
        private SelectionEventArgs userDataLength;

        internal ToolboxProvider()
        {
        }

        internal PaneToken AttachReference
        {
            get => dataInstance;
            set => dataInstance = value;
        }

        internal SelectionEventArgs CopyPackage
        {
            get => userDataLength;
            set => userDataLength = value;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // The text comes from the PaneToken, so AttachReference must be set before this is
            // called.
            return dataInstance.ToString();
        }
    }

    internal class SelectionEventArgs : XmlFileQueue
    {
        private ushort cancelHeader;
        private ushort optionsEnabled;
        private ushort[] previousVersion;

        internal SelectionEventArgs()
        {
        }

        internal ushort ReplaceWindow
        {
            get => cancelHeader;
            set => cancelHeader = value;
        }

        internal ushort ShowBookmark
        {
            get => optionsEnabled;
            set => optionsEnabled = value;
        }

        internal ushort[] ExitSolution
        {
            get => previousVersion;
            set => previousVersion = value;
        }

        /// <summary>
        /// childGenerator is a declared size for the record. When it is above a threshold,
        /// OpenPartition is set by comparing a flag against a constant; the flag records whether
        /// startPos + size runs past the stream length. Reading continues in either case.
        /// </summary>
        internal static SelectionEventArgs ExitTeltanex(Stream reasonMap, int childGenerator)
        {
            long startPos = reasonMap.Position;
            SelectionEventArgs destination = new SelectionEventArgs();
            if (childGenerator > AssemblyTypePageScope.ToggleSolution(1400479))
                destination.OpenPartition = (startPos + childGenerator > reasonMap.Length ? 1 : 0) == AssemblyTypePageScope.ToggleSolution(1400483);
            destination.cancelHeader = XmlFileQueue.NavigateToolbar(reasonMap, ref destination.outputSet);
            destination.optionsEnabled = XmlFileQueue.NavigateToolbar(reasonMap, ref destination.outputSet);
            // For example, a second value of 3 allocates three entries for UnregisterQueue to
            // fill, and zero gives an empty array.
            destination.previousVersion = new ushort[destination.optionsEnabled];
            XmlFileQueue.UnregisterQueue(reasonMap, destination.previousVersion, ref destination.outputSet);
            return destination;
        }
    }
}
