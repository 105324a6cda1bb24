/*
 * Keeps a singly linked list of point nodes behind a dummy head at (0, 0, 0); appends move a
 * cursor forward, and rewinding to the head makes later appends overwrite nodes in place instead
 * of allocating new ones.
 */
namespace MivaFen.Render.Mono
{
    internal class ActionProvider
    {
        private ConnectionHelper head;

        private ConnectionHelper current;

        internal ActionProvider()
        {
            SaveWindow();
        }

        internal ConnectionHelper UpdateConfig(double x, double y, int kind)
        {
            // Nodes past the cursor from an earlier pass stay linked and are reused here.
            ConnectionHelper path = this.current.colorDisposed;
            if (path == null)
            {
                path = new ConnectionHelper(x, y, kind);
                this.current.colorDisposed = path;
            }
            else
            {
                path.logToken = x;
                path.sessionToken = y;
                path.fontMap = kind;
            }
            this.current = this.current.colorDisposed;
            return path;
        }

        internal void SelectEmulator()
        {
            this.current = this.head;
        }

        internal void SaveWindow()
        {
            this.head = this.current = new ConnectionHelper(0, 0, 0);
        }
    }
}
