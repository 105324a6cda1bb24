/*
 * Keeps a reusable singly linked chain of rectangle nodes. CleanOptions appends a rectangle after
 * the current node and reuses the next existing node when there is one. ToggleDockingPane rewinds
 * to the head, so a new pass overwrites the chain in place instead of allocating. DeleteSymbol
 * discards the whole chain and starts a fresh head.
 */
namespace MivaFen.Render.Uwp
{
    internal class XmlFileConverter
    {
        private QueueContext head;
        private QueueContext current;

        internal XmlFileConverter()
        {
            DeleteSymbol();
        }

        internal QueueContext CleanOptions(int x, int y, int width, int height)
        {
            QueueContext entry = current.activeGenerator;
            if (entry == null)
            {
                // A new node is made only where the chain ends.
                entry = new QueueContext(x, y, width, height);
                current.activeGenerator = entry;
            }
            else
            {
                entry.childSession = x;
                entry.firstId = y;
                entry.query = width;
                entry.windowEnabled = height;
                // A reused node has both of its other links cleared, so nothing from the previous
                // pass stays attached to it.
                entry.activeTimer = null;
                entry.optionsList = null;
            }

            current = current.activeGenerator;
            return entry;
        }

        internal void ToggleDockingPane()
        {
            current = head;
        }

        internal void DeleteSymbol()
        {
            // The head is a zero-sized marker at 32767, 32767, and CleanOptions never returns it.
            head = current = new QueueContext(32767, 32767, 0, 0);
        }
    }

    internal class QueueContext
    {
        /// <summary>
        /// Holds x. firstId holds y, query the width and windowEnabled the height.
        /// </summary>
        internal int childSession;
        internal int firstId;
        internal int query;
        internal int windowEnabled;
        internal QueueContext activeTimer;
        internal QueueContext activeGenerator;
        internal QueueContext optionsList;

        internal QueueContext(int x, int y, int width, int height)
        {
            childSession = x;
            firstId = y;
            windowEnabled = height;
            query = width;
        }

        internal void BuildReference(int x, int y, int width, int height)
        {
            childSession = x;
            firstId = y;
            windowEnabled = height;
            query = width;
        }

        internal void BuildStream(int x, int y)
        {
            childSession = x;
            firstId = y;
        }

        internal void ToggleToolbar(int width, int height)
        {
            windowEnabled = height;
            query = width;
        }

        /// <summary>
        /// Grows the size by the given amounts instead of replacing it.
        /// </summary>
        internal void PrintPackage(int width, int height)
        {
            windowEnabled += height;
            query += width;
        }
    }
}
