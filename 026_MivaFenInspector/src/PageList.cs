/*
 * Reads samples from a table in which each element of currentCategory packs several samples of
 * sessionEnabled bits, with the earliest column in the highest bits. The constructor derives the
 * samples per element, the mask and the row stride in elements from that width. SelectProcess
 * returns one sample at clamped coordinates, and DetachVector copies a block of them into a byte
 * buffer, one byte per sample.
 */
namespace MivaFen.Inspector {
    internal class PageList : StubTable {

        private int categoryEnabled;
        private int childAddress;
        private int logHeader;
        private int sessionEnabled;
        internal PageList(StubDictionary lineAvailable, SpanInterpolator managerInitialized, CommandManager activeMessage, byte[] lastPropStore, byte childVariable)
            : base(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable) {

            rootUri = PaneManagerContextEditor.SaveLine(49025);
            sessionEnabled = lineAvailable.DetachRegistry;
            // DetachRegistry must be nonzero, or this division throws; the quotient is the number
            // of samples held in each element.
            childAddress = PaneManagerContextEditor.SaveLine(49029) / sessionEnabled;

            switch (sessionEnabled) {
                case 1:
                    categoryEnabled = PaneManagerContextEditor.SaveLine(49037);
                    logHeader = (currentSyncObject + PaneManagerContextEditor.SaveLine(49041)) / PaneManagerContextEditor.SaveLine(49045);
                    break;
                case 2:
                    categoryEnabled = PaneManagerContextEditor.SaveLine(49049);
                    logHeader = (currentSyncObject + PaneManagerContextEditor.SaveLine(49053)) / PaneManagerContextEditor.SaveLine(49057);
                    break;
                case 4:
                    categoryEnabled = PaneManagerContextEditor.SaveLine(49061);
                    logHeader = (currentSyncObject + PaneManagerContextEditor.SaveLine(49065)) / PaneManagerContextEditor.SaveLine(49069);
                    break;
                // For any other width only the mask is set, and logHeader keeps its default of
                // zero.
                default:
                    categoryEnabled = PaneManagerContextEditor.SaveLine(49073);
                    break;
            }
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

            // Example with sessionEnabled 2 and childAddress 4: column 5 lies in element row *
            // logHeader + 1 at position 1, so the shift is (4 - 1 - 1) * 2 = 4 before the mask is
            // applied.
            int genState = managerInitialized * logHeader + lineAvailable / childAddress;
            int indexHandle = lineAvailable % childAddress;
            int linkAttr = (childAddress - 1 - indexHandle) * sessionEnabled;
            return ((currentCategory[genState] >> linkAttr) & categoryEnabled);
        }

        internal override void DetachVector(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, byte[] childVariable) {

            // The block is written row after row with a stride of activeMessage bytes; source
            // coordinates are clamped so cells beyond the table repeat its edge samples, while the
            // destination index is not clamped.
            for (int vZ = 0; vZ < lastPropStore; vZ += PaneManagerContextEditor.SaveLine(49021)) {
                int ruleCollector = managerInitialized + vZ;
                if (ruleCollector < 0) {
                    ruleCollector = 0;
                }

                if (ruleCollector >= pathCount) {
                    ruleCollector = pathCount - 1;
                }
                for (int baseState = 0; baseState < activeMessage; baseState += PaneManagerContextEditor.SaveLine(49017)) {
                    int legacyHandle = lineAvailable + baseState;
                    if (legacyHandle < 0) {
                        legacyHandle = 0;
                    }

                    if (legacyHandle >= currentSyncObject) {
                        legacyHandle = currentSyncObject - 1;
                    }

                    int genState = ruleCollector * logHeader + legacyHandle / childAddress;
                    int token = legacyHandle % childAddress;
                    int linkAttr = (childAddress - 1 - token) * sessionEnabled;
                    childVariable[vZ * activeMessage + baseState] = (byte)((currentCategory[genState] >> linkAttr) & categoryEnabled);
                }
            }
        }
    }
}
