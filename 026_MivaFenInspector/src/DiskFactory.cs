/*
 * Parses a directory record: a 16-bit value, a count and two offsets, then a second count. It
 * seeks to each offset relative to the record start. There it reads MenuInvoker entries into a
 * dictionary keyed by their CloneDrive value, and StoreType entries into an array. Both lists are
 * exposed read-only.
 */
using System.IO;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    internal class DiskFactory : ViewCollection
    {
        private ushort cancelSet;
        private Dictionary<ushort, MenuInvoker> currentPropStore;
        private StoreType[] namesLength;

        internal DiskFactory()
        {
            this.dataLength = PaneManagerContextEditor.SaveLine(1626062);
            // Created up front so that DetachAddin is non-null even when the first list is empty.
            this.currentPropStore = new Dictionary<ushort, MenuInvoker>();
        }

        internal Dictionary<ushort, MenuInvoker> DetachAddin
        {
            get
            {
                return this.currentPropStore;
            }
        }

        internal StoreType[] ResolveDevice
        {
            get
            {
                return this.namesLength;
            }
        }

        internal static DiskFactory QuotePackage(Stream lineAvailable, uint managerInitialized)
        {
            long activeMessage = lineAvailable.Position;
            DiskFactory lastPropStore = new DiskFactory();

            if (managerInitialized > PaneManagerContextEditor.SaveLine(1626022))
            {
                lastPropStore.BatchBuild = ((activeMessage + managerInitialized > lineAvailable.Length) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1626026);
            }

            lastPropStore.cancelSet = ViewCollection.UpdateAddin(lineAvailable, ref lastPropStore.uriToken);
            // childLog is the MenuInvoker count, childVariable and urlPosition are the offsets of
            // the two lists from the record start, and idSet is the StoreType count.
            ushort childLog = ViewCollection.UpdateAddin(lineAvailable, ref lastPropStore.uriToken);
            uint childVariable = ViewCollection.ReplaceTreeNode(lineAvailable, ref lastPropStore.uriToken);
            uint urlPosition = ViewCollection.ReplaceTreeNode(lineAvailable, ref lastPropStore.uriToken);
            ushort idSet = ViewCollection.UpdateAddin(lineAvailable, ref lastPropStore.uriToken);
            // Offsets are added to the start captured before the header reads, so they are
            // relative to the record and not to the current position.
            long nameDisposed = lineAvailable.Seek(activeMessage + childVariable, (SeekOrigin)PaneManagerContextEditor.SaveLine(1626030));

            for (int relationIndex = PaneManagerContextEditor.SaveLine(1626034); relationIndex < childLog; relationIndex += PaneManagerContextEditor.SaveLine(1626042))
            {
                MenuInvoker versionInitialized = MenuInvoker.QuotePackage(lineAvailable, (uint)PaneManagerContextEditor.SaveLine(1626038));
                // Entries are keyed by CloneDrive. When two entries share a key, the later one
                // replaces the earlier, and the dictionary ends with fewer items than childLog.
                lastPropStore.currentPropStore[versionInitialized.CloneDrive] = versionInitialized;
            }

            // Sized from idSet; a count of 0 leaves an empty, non-null array.
            lastPropStore.namesLength = new StoreType[idSet];
            long pathDisposed = lineAvailable.Seek(activeMessage + urlPosition, (SeekOrigin)PaneManagerContextEditor.SaveLine(1626046));

            for (int typeIndex = PaneManagerContextEditor.SaveLine(1626050); typeIndex < idSet; typeIndex += PaneManagerContextEditor.SaveLine(1626058))
            {
                lastPropStore.namesLength[typeIndex] = StoreType.QuotePackage(lineAvailable, (uint)PaneManagerContextEditor.SaveLine(1626054));
            }

            return lastPropStore;
        }
    }
}
