/*
 * Parses a record that holds a 32-bit value, a count and a 16-bit value, followed by that many
 * DriveService entries read back to back. Each entry receives the record's start position, so
 * offsets inside the entries are resolved relative to this record, not to the entry.
 */
using System.IO;

namespace MivaFen.Inspector
{
    internal class DatabaseInvoker : ViewCollection
    {
        private uint cancelSet;
        private ushort rootQuery;
        private ushort sessionDisposed;
        private DriveService[] valuesEnabled;

        /// <summary>
        /// Sets the inherited dataLength from SaveLine at construction.
        /// </summary>
        internal DatabaseInvoker()
        {
            this.dataLength = PaneManagerContextEditor.SaveLine(1626118);
        }

        internal uint TestAssembly
        {
            get
            {
                return this.cancelSet;
            }

            set
            {
                this.cancelSet = value;
            }
        }

        internal ushort SplitLine
        {
            get
            {
                return this.rootQuery;
            }

            set
            {
                this.rootQuery = value;
            }
        }

        internal ushort UnregisterPane
        {
            get
            {
                return this.sessionDisposed;
            }

            set
            {
                this.sessionDisposed = value;
            }
        }

        internal DriveService[] ClearAddin
        {
            get
            {
                return this.valuesEnabled;
            }

            set
            {
                this.valuesEnabled = value;
            }
        }

        internal static DatabaseInvoker QuotePackage(Stream lineAvailable, uint managerInitialized)
        {
            DatabaseInvoker content = new DatabaseInvoker();

            // The same size bound check as in the other readers; it runs only for declared sizes
            // above the SaveLine threshold.
            if (managerInitialized > PaneManagerContextEditor.SaveLine(1626098))
            {
                content.BatchBuild = ((lineAvailable.Position + managerInitialized > lineAvailable.Length) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1626102);
            }

            // Captured after the bound check but before any read, so it still equals the record
            // start.
            long activeMessage = lineAvailable.Position;
            content.cancelSet = ViewCollection.ReplaceTreeNode(lineAvailable, ref content.uriToken);
            // rootQuery is the entry count and is read before the array is sized. A count of 0
            // gives an empty array, and the loop body never runs.
            content.rootQuery = ViewCollection.UpdateAddin(lineAvailable, ref content.uriToken);
            content.sessionDisposed = ViewCollection.UpdateAddin(lineAvailable, ref content.uriToken);
            content.valuesEnabled = new DriveService[content.rootQuery];

            // Both the start and the step of the index come from SaveLine.
            for (int fileIndex = PaneManagerContextEditor.SaveLine(1626106); fileIndex < content.rootQuery; fileIndex += PaneManagerContextEditor.SaveLine(1626114))
            {
                // activeMessage is passed as the base for each entry's own offset seek.
                content.valuesEnabled[fileIndex] = DriveService.QuotePackage(lineAvailable, PaneManagerContextEditor.SaveLine(1626110), activeMessage);
            }

            return content;
        }
    }
}
