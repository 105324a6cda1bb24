/*
 * Parses a fixed entry of two 16-bit values, exposed read-only as CloneDrive and QuoteView;
 * DiskFactory reads idSet of these entries one after another into an array.
 */
using System.IO;

namespace MivaFen.Inspector
{
    internal class StoreType : ViewCollection
    {
        private ushort versionInitialized;
        private ushort pathDisposed;

        internal StoreType()
        {
        }

        internal ushort CloneDrive
        {
            get
            {
                return this.versionInitialized;
            }
        }

        internal ushort QuoteView
        {
            get
            {
                return this.pathDisposed;
            }
        }

        /// <summary>
        /// Reads the two values in order from the current position; managerInitialized only feeds
        /// the bound check on BatchBuild.
        /// </summary>
        internal static StoreType QuotePackage(Stream lineAvailable, uint managerInitialized)
        {
            StoreType lastPropStore = new StoreType();

            if (managerInitialized > PaneManagerContextEditor.SaveLine(1626074))
            {
                lastPropStore.BatchBuild = ((lineAvailable.Position + managerInitialized > lineAvailable.Length) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1626078);
            }

            lastPropStore.versionInitialized = ViewCollection.UpdateAddin(lineAvailable, ref lastPropStore.uriToken);
            lastPropStore.pathDisposed = ViewCollection.UpdateAddin(lineAvailable, ref lastPropStore.uriToken);

            return lastPropStore;
        }
    }
}
