/*
 * Hands out reusable WindowSet cells from a chain linked through categoryID, which starts after a
 * sentinel at 32767, 32767. ExitEditor moves one step along the chain: it either reuses the next
 * cell, clearing its two other links, or appends a new one. CloseLine rewinds to the start so
 * later calls reuse the same cells, while OrderQueue drops the whole chain.
 */
namespace MivaFen.Render.Uwp {
    internal class ConditionEditor {
        private WindowSet firstCell;
        private WindowSet currentCell;

        internal ConditionEditor() {
            OrderQueue();
        }

        internal WindowSet ExitEditor(int x, int y, int cover, int area) {
            WindowSet visitor = currentCell.categoryID;
            if (visitor == null) {
                visitor = new WindowSet(x, y, cover, area);
                currentCell.categoryID = visitor;
            }
            else {
                visitor.lineSet = x;
                visitor.colorInitialized = y;
                visitor.cancelInitialized = cover;
                visitor.generatorAvailable = area;
                visitor.firstNames = null;
                visitor.colorHandle = null;
            }
            currentCell = currentCell.categoryID;
            return visitor;
        }

        internal void CloseLine() {
            currentCell = firstCell;
        }

        internal void OrderQueue() {
            firstCell = currentCell = new WindowSet(32767, 32767, 0, 0);
        }
    }
}
