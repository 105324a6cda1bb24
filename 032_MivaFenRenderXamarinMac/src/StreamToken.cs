/*
 * Hands out StubHelper rectangles from a chain linked through variableCollection and reuses nodes
 * from earlier passes. SaveTextFile starts a fresh chain with a sentinel head. DeployCommand fills
 * the node after current and advances to it. PublishDatabase rewinds to the head, so the next pass
 * overwrites existing nodes instead of allocating new ones.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class StreamToken
    {
        private StubHelper head;
        private StubHelper current;

        internal StreamToken()
        {
            // Creates the sentinel so head and current are non-null before the first
            // DeployCommand.
            this.SaveTextFile();
        }

        internal StubHelper DeployCommand(int x, int y, int width, int height)
        {
            var item = this.current.variableCollection;

            // Allocates only when there is no node past current. Otherwise the node is overwritten
            // and its other two links are cleared, but its variableCollection link is kept so
            // later nodes stay reusable.
            if (item == null)
            {
                item = new StubHelper(x, y, width, height);

                this.current.variableCollection = item;
            }
            else
            {
                item.managerMap = x;
                item.logCache = y;
                item.optionsSet = width;
                item.versionHeader = height;

                item.logPosition = null;
                item.node = null;
            }

            this.current = this.current.variableCollection;

            return item;
        }

        internal void PublishDatabase()
        {
            this.current = this.head;
        }

        internal void SaveTextFile()
        {
            // Drops the old chain. The sentinel at 32767,32767 with zero size is never returned by
            // DeployCommand.
            this.head = this.current = new StubHelper(32767, 32767, 0, 0);
        }
    }
}
