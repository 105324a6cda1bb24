/*
 * Parses a fixed entry of three 16-bit values read in order and exposed read-only. DiskFactory
 * reads these entries in sequence and keys its dictionary by CloneDrive, the first value.
 */
using System.IO;

namespace MivaFen.Inspector
{
    internal class MenuInvoker : ViewCollection
    {
        private ushort versionInitialized;
        private ushort timerEnabled;
        private ushort parentManager;

        internal MenuInvoker()
        {
        }

        internal ushort CloneDrive
        {
            get
            {
                return this.versionInitialized;
            }
        }

        internal ushort HidePage
        {
            get
            {
                return this.timerEnabled;
            }
        }

        internal ushort TestVector
        {
            get
            {
                return this.parentManager;
            }
        }

        /// <summary>
        /// Reads exactly three 16-bit values from the current position; managerInitialized serves
        /// only the bound check that sets BatchBuild.
        /// </summary>
        internal static MenuInvoker QuotePackage(Stream lineAvailable, uint managerInitialized)
        {
            MenuInvoker lastPropStore = new MenuInvoker();

            if (managerInitialized > PaneManagerContextEditor.SaveLine(1626066))
            {
                lastPropStore.BatchBuild = ((lineAvailable.Position + managerInitialized > lineAvailable.Length) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1626070);
            }

            lastPropStore.versionInitialized = ViewCollection.UpdateAddin(lineAvailable, ref lastPropStore.uriToken);
            lastPropStore.timerEnabled = ViewCollection.UpdateAddin(lineAvailable, ref lastPropStore.uriToken);
            lastPropStore.parentManager = ViewCollection.UpdateAddin(lineAvailable, ref lastPropStore.uriToken);

            return lastPropStore;
        }
    }
}
