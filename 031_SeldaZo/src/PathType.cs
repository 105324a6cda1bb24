/*
 * Keeps a reusable singly linked chain of PluginScope nodes behind a fixed head. DeployPartition
 * hands out the node after current, either resetting an existing one or allocating and linking a
 * new one, and then advances. DeleteBookmark rewinds to the head so the next pass reuses the
 * chain. DeleteConnection drops the chain and starts a fresh head.
 */
namespace SeldaZo
{
    class PathType
    {
        PluginScope head;
        PluginScope current;

        internal PathType()
        {
            DeleteConnection();
        }

        internal PluginScope DeployPartition(int x, int y, int dx, int dy)
        {
            PluginScope outItem = this.current.currentGenerator;
            if (outItem == null)
            {
                outItem = new PluginScope(x, y, dx, dy);
                this.current.currentGenerator = outItem;
            }
            else
            {
                outItem.activeCancel = x;
				outItem.optionsHandle = y;
				outItem.handlerToken = dx;
				outItem.dataCount = dy;
                // Both reference fields of a reused node are cleared, so nothing from the previous
                // pass stays attached.
                outItem.managerDisposed = null;
                outItem.rootKeywords = null;
            }

            this.current = this.current.currentGenerator;

            return outItem;
        }

        internal void DeleteBookmark()
        {
            current = head;
        }

        internal void DeleteConnection()
        {
            // The head's coordinates are int.MaxValue >> 16, which is 32767, with zero deltas.
            head = current = new PluginScope((int.MaxValue >> 16), (int.MaxValue >> 16), 0, 0);
        }
    }
}
