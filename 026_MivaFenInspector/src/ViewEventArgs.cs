/*
 * Produces grayscale pixels by filtering a block of packed samples around each source position.
 * Generate takes a fixed-point position from the interpolator, counts the filter taps that fit on
 * each axis, has DetachVector unpack the covered block into nameCount, and accumulates those
 * samples weighted by pairs of recordSet entries. Tap spacing and offsets come from the inherited
 * rootWindow, sessionDisposed, managerEnabled and idAvailable fields. SelectProcess ignores its
 * arguments and returns a constant.
 */
using System;

namespace MivaFen.Inspector {
    internal class ViewEventArgs : StubTable {

        private int categoryEnabled;
        private int childAddress;
        private int logHeader;
        private byte[] nameCount;

        internal ViewEventArgs(StubDictionary lineAvailable, SpanInterpolator managerInitialized, CommandManager activeMessage, byte[] lastPropStore, byte childVariable)
            : base(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable) {

            rootUri = PaneManagerContextEditor.SaveLine(48905);
            childAddress = PaneManagerContextEditor.SaveLine(48909);
            categoryEnabled = PaneManagerContextEditor.SaveLine(48913);
            logHeader = (currentSyncObject + PaneManagerContextEditor.SaveLine(48917)) / PaneManagerContextEditor.SaveLine(48921);
            nameCount = new byte[PaneManagerContextEditor.SaveLine(48925)];
        }

        internal override int SelectProcess(int lineAvailable, int managerInitialized) {
            return PaneManagerContextEditor.SaveLine(48673);
        }

        internal override void DetachVector(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, byte[] childVariable) {
            // otherByte keeps the last value written; it pads columns on both sides of the table
            // and carries over from one row to the next.
            byte otherByte = 255;
            for (int vZ = 0; vZ < lastPropStore; vZ += PaneManagerContextEditor.SaveLine(48749)) {
                int ruleCollector = managerInitialized + vZ;
                if (ruleCollector < 0) {
                    ruleCollector = 0;
                }
                else if (ruleCollector >= pathCount) {
                    ruleCollector = pathCount - 1;
                }
                int genState = ruleCollector * logHeader;
                int indexHandle = 0;
                int gzipAction = lineAvailable + indexHandle;
                int wordIndex;
                int linkAttr;
                // For columns left of the table, the row's first element, shifted but not masked,
                // is repeated until the column becomes nonnegative.
                if (gzipAction < 0) {
                    gzipAction = 0;
                    wordIndex = genState;
                    linkAttr = PaneManagerContextEditor.SaveLine(48713);
                    otherByte = (byte)(currentCategory[wordIndex] >> linkAttr);
                    childVariable[vZ * activeMessage + indexHandle] = otherByte;
                    indexHandle += PaneManagerContextEditor.SaveLine(48721);
                    while (lineAvailable + indexHandle < 0) {
                        childVariable[vZ * activeMessage + indexHandle] = otherByte;
                        indexHandle += PaneManagerContextEditor.SaveLine(48725);
                    }
                }

                int sectorToken;
                // This run stops at the table's right edge or at the block width, whichever comes
                // first, and the shift falls by one for each column within an element.
                for (sectorToken = Math.Min(activeMessage, currentSyncObject - lineAvailable); indexHandle < sectorToken; indexHandle += PaneManagerContextEditor.SaveLine(48741)) {
                    gzipAction = lineAvailable + indexHandle;
                    wordIndex = ruleCollector * logHeader + gzipAction / childAddress;
                    int wizardActive = gzipAction % childAddress;
                    linkAttr = PaneManagerContextEditor.SaveLine(48733) - wizardActive;
                    otherByte = (byte)((currentCategory[wordIndex] >> linkAttr) & categoryEnabled);
                    childVariable[vZ * activeMessage + indexHandle] = otherByte;
                }
                // Columns past the right edge repeat the last value from the run above.
                for (; indexHandle < activeMessage; indexHandle += PaneManagerContextEditor.SaveLine(48745)) {
                    childVariable[vZ * activeMessage + indexHandle] = otherByte;
                }
            }
        }

        internal override void Generate(int[] lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, int childVariable) {

            this.interpolator.Begin(activeMessage + addressAvailable, lastPropStore + lockMap, childVariable);
            int errState = 0;
            // imageSchema, nounAttr shifted left by 7, bounds the recordSet indices on each axis,
            // and a tap index reaching it ends that axis.
            int nounAttr = (int)nextWrapper.ExitAssistant;
            int imageSchema = nounAttr << 7;
            int docCache = nounAttr * managerEnabled >> PaneManagerContextEditor.SaveLine(48765);
            int designType = nounAttr * idAvailable >> PaneManagerContextEditor.SaveLine(48769);
            short[] recordSet = nextWrapper.EditSymbol;
            do {
                this.interpolator.Coordinates(ref activeMessage, ref lastPropStore);
                activeMessage += messageCollection - docCache;
                lastPropStore += activeManager - designType;
                errState = 255;
                int calcToken = lastPropStore >> 8;
                // The first recordSet index on each axis is the complement of the 8-bit fraction
                // scaled by the tap spacing and shifted down by 14.
                int historyLink = ((256 - (lastPropStore & 0xFF)) * sessionDisposed) >> 14;
                int signalState = 255;
                int artIndex = activeMessage >> 8;
                int indexWindow = ((256 - (activeMessage & 0xFF)) * rootWindow) >> 14;
                int imageIndex = indexWindow;
                int oldMessage = artIndex;
                int topicName = calcToken;
                // Tap counts round up: with imageSchema 256, a start of 40 and spacing 100, (256 -
                // 40 + 99) / 100 = 3 taps, at 40, 140 and 240, which is where the inner loop
                // stops.
                int eventEntry = (imageSchema - indexWindow + rootWindow - 1) / rootWindow;
                int destIndex = (imageSchema - historyLink + sessionDisposed - 1) / sessionDisposed;
                // The block starts at column artIndex and at a row counted back from pathCount, so
                // rows are taken from the end of the table.
                DetachVector(oldMessage, pathCount - topicName - destIndex, eventEntry, destIndex, nameCount);
                int cacheValidate = 128;
                for (; ; ) {
                    int offsetXObject = recordSet[historyLink];
                    indexWindow = imageIndex;
                    int preferErr = 32;
                    for (; ; ) {
                        int sampleWeight = 97 * nameCount[cacheValidate * eventEntry + preferErr];
                        // A tap's weight is the product of its two recordSet entries, rounded and
                        // shifted down by windowSet; the sample, scaled by 97, is accumulated
                        // against it while the weights are summed apart.
                        int entryValidate = (offsetXObject * recordSet[indexWindow] + 128) >> windowSet;
                        errState += sampleWeight * entryValidate;
                        signalState += entryValidate;

                        indexWindow += rootWindow;
                        if (indexWindow >= imageSchema) {
                            break;
                        }
                        preferErr += 64;
                    }

                    historyLink += sessionDisposed;
                    if (historyLink >= imageSchema) {
                        break;
                    }
                    cacheValidate += 128;
                }
                // Both sums start at 255 rather than 0, so the quotient is the weighted mean with
                // that bias; it is clamped to a byte and written to the three low bytes under a
                // top byte of 0xFF.
                errState /= signalState;
                if (errState < 0) {
                    errState = 0;
                }
                else if (errState > 255) {
                    errState = 255;
                }
                lineAvailable[managerInitialized] = (int)(0xFF000000 + (errState << 16) + (errState << 8) + (errState));
                managerInitialized++;
                this.interpolator = SpanInterpolator.Increment(this.interpolator);
                --childVariable;
                // The count is tested after the write, so a count of zero or less still writes one
                // pixel.
                if (childVariable <= 0) {
                    break;
                }
            } while (true);
        }
    }
}
