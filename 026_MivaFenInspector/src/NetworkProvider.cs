/*
 * Builds a NetworkProvider by reading a header, a table of entries and an optional trailing block
 * from a stream. ToString returns a fixed label.
 */
using System.IO;
namespace MivaFen.Inspector
{
    internal class NetworkProvider : DatabaseSite
    {
        private DockingPaneToken[] categorySet;

        internal NetworkProvider()
        {
        }

        internal static NetworkProvider AllocateImage(Stream reasonMap)
        {
            // startPos marks where the record begins, because dataSize is counted from this point.
            long startPos = reasonMap.Position;
            NetworkProvider destination = new NetworkProvider();
            destination.dataDisposed = XmlFileQueue.NavigateToolbar(reasonMap, ref destination.outputSet);
            ushort dataSize = XmlFileQueue.NavigateToolbar(reasonMap, ref destination.outputSet);
            destination.parentTimer = XmlFileQueue.NavigateToolbar(reasonMap, ref destination.outputSet);
            ushort tableCount = XmlFileQueue.NavigateToolbar(reasonMap, ref destination.outputSet);
            destination.categorySet = new DockingPaneToken[tableCount];
            for (int i = AssemblyTypePageScope.ToggleSolution(1399187); i < tableCount; i += AssemblyTypePageScope.ToggleSolution(1399191))
                destination.categorySet[i] = DockingPaneToken.ExitTeltanex(reasonMap);
            // When dataSize is above a threshold, the stream is moved to startPos + dataSize and a
            // TemplateInvoker is read from there, skipping any bytes in between. Otherwise nameMap
            // is left unset.
            if (dataSize > AssemblyTypePageScope.ToggleSolution(1399195))
            {
                reasonMap.Seek(startPos + dataSize, SeekOrigin.Begin);
                destination.nameMap = TemplateInvoker.ExitTeltanex(reasonMap);
            }
            return destination;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return VectorTypePageScope.PrintDrive(102363);
        }
    }
}
