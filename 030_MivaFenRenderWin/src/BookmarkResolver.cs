/*
 * Keeps a reusable singly linked chain of SolutionSet nodes, linked through containerSet, behind a
 * fixed head node. SelectConnection hands out the node after the cursor, reusing it if present or
 * appending a new one, and advances the cursor. JoinIcon rewinds the cursor so the next round
 * reuses the same nodes in order, while FormatGroup discards the chain and starts a new head.
 */
namespace MivaFen.Render.Win
{
    internal class BookmarkResolver
    {
        private SolutionSet head;
        private SolutionSet current;

        internal BookmarkResolver()
        {
            // Starting with a head node means current is never null, so SelectConnection can
            // always read its link.
            this.FormatGroup();
        }

        internal SolutionSet SelectConnection(int x, int y, int stepX, int stepY)
        {
            SolutionSet item = this.current.containerSet;
            if (item == null)
            {
                item = new SolutionSet(x, y, stepX, stepY);
                this.current.containerSet = item;
            }
            else
            {
                item.namesList = x;
                item.nextUri = y;
                item.nameInstance = stepX;
                item.lineHeader = stepY;
                // A reused node has its two other links cleared so links from an earlier round do
                // not carry over; its containerSet link is kept so later nodes stay available for
                // reuse.
                item.outputID = null;
                item.activeVariable = null;
            }

            this.current = this.current.containerSet;
            return (item);
        }

        internal void JoinIcon()
        {
            this.current = this.head;
        }

        internal void FormatGroup()
        {
            // The head carries 32767 for both coordinates and zero steps; assigning a new head
            // drops the previous chain.
            this.head = this.current = new SolutionSet(32767, 32767, 0, 0);
        }
    }

    /// <summary>
    /// Node with two coordinates, two step values and three links; containerSet is the link
    /// BookmarkResolver follows.
    /// </summary>
    internal class SolutionSet
    {
        internal int namesList;
        internal int nextUri;
        internal int nameInstance;
        internal int lineHeader;
        internal SolutionSet outputID;
        internal SolutionSet containerSet;
        internal SolutionSet activeVariable;

        internal SolutionSet(int x, int y, int stepX, int stepY)
        {
            this.namesList = x;
            this.nextUri = y;
            this.lineHeader = stepY;
            this.nameInstance = stepX;
        }

        internal void Allocate(int x, int y, int stepX, int stepY)
        {
            this.namesList = x;
            this.nextUri = y;
            this.lineHeader = stepY;
            this.nameInstance = stepX;
        }

        internal void EnableEmulator(int x, int y)
        {
            this.namesList = x;
            this.nextUri = y;
        }

        internal void CloseTextFile(int stepX, int stepY)
        {
            this.lineHeader = stepY;
            this.nameInstance = stepX;
        }

        /// <summary>
        /// Adds to the steps, whereas CloseTextFile overwrites them.
        /// </summary>
        internal void UncheckConnection(int stepX, int stepY)
        {
            this.lineHeader += stepY;
            this.nameInstance += stepX;
        }
    }
}
