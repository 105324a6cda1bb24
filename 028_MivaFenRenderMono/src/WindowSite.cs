/*
 * Keeps a reusable linked chain of LineSet nodes behind a fixed head. DetachPage hands out the
 * next node, reusing it if one exists; RebuildTreeNode rewinds to the head; EnableView starts a
 * fresh chain.
 */
namespace MivaFen.Render.Mono {
    internal class WindowSite {
        private LineSet head;
        private LineSet current;

        internal WindowSite() {
            EnableView();
        }

        internal LineSet DetachPage(int first, int second, int third, int fourth) {
            LineSet next = current.lockInstance;

            if (next == null) {
                next = new LineSet(first, second, third, fourth);
                current.lockInstance = next;
            }
            else {
                // Reuse overwrites the four values and clears firstTimer and firstWrapper from the
                // node's previous use.
                next.activeNode = first;
                next.sessionEnabled = second;
                next.syncObjectID = third;
                next.currentWrapper = fourth;

                next.firstTimer = null;
                next.firstWrapper = null;
            }

            current = current.lockInstance;
            return next;
        }

        internal void RebuildTreeNode() {
            // After three DetachPage calls and a rewind, the next call returns the first of those
            // nodes again, with new values.
            current = head;
        }

        internal void EnableView() {
            head = current = new LineSet(short.MaxValue, short.MaxValue, 0, 0);
        }
    }
}
