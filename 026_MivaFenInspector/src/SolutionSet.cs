/*
 * Reads one byte per sample from the table passed in as the source's ViewVector. The column is
 * clamped to currentSyncObject and the row to pathCount, and the sample sits at row * SaveAspect +
 * column, so requests outside the table return the nearest edge sample.
 */
namespace MivaFen.Inspector {
    internal class SolutionSet : StubTable {
        internal SolutionSet(StubDictionary lineAvailable, SpanInterpolator managerInitialized, CommandManager activeMessage, byte lastPropStore)
            : base(lineAvailable, managerInitialized, activeMessage, lineAvailable.ViewVector, lastPropStore) {

            rootUri = PaneManagerContextEditor.SaveLine(49109);
        }

        internal override int SelectProcess(int lineAvailable, int managerInitialized) {

            if (lineAvailable < 0) {
                lineAvailable = 0;
            }

            if (lineAvailable >= currentSyncObject) {
                lineAvailable = currentSyncObject - 1;
            }

            if (managerInitialized < 0) {
                managerInitialized = 0;
            }

            if (managerInitialized >= pathCount) {
                managerInitialized = pathCount - 1;
            }

            return currentCategory[managerInitialized * source.SaveAspect + lineAvailable];
        }
    }
}
