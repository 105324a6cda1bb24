/*
 * Hands out ProjectInfo nodes from a singly linked chain that starts at a placeholder head node.
 * EnableClient moves current one step forward, reusing and overwriting the next node if one exists
 * and appending a new one otherwise; ToggleView moves back to head so later calls overwrite the
 * earlier nodes, and CloseConnection replaces the whole chain.
 */
namespace MivaFen.Render.Uwp
{
    class PluginTree
    {
        ProjectInfo head;
        ProjectInfo current;

        internal PluginTree()
        {
            CloseConnection();
        }

        internal ProjectInfo EnableClient(double x, double y, int command)
        {
            ProjectInfo node = null;

            if (current.reasonHeader == null)
            {
                node = new ProjectInfo(x, y, command);
                current.reasonHeader = node;
            }
            else
            {
                node = current.reasonHeader;
                node.lastData = x;
                node.colorInitialized = y;
                node.versionID = command;
            }

            current = current.reasonHeader;

            return node;
        }

        internal void ToggleView()
        {
            current = head;
        }

        internal void CloseConnection()
        {
            head = current = new ProjectInfo(0, 0, 0);
        }
    }

    class ProjectInfo
    {
        internal int versionID;
        internal double lastData;
        internal double colorInitialized;
        /// <summary>
        /// Next node in the pool's chain; null at the end.
        /// </summary>
        internal ProjectInfo reasonHeader;

        internal ProjectInfo(double x, double y, int command)
        {
            this.versionID = command;
            this.lastData = x;
            this.colorInitialized = y; 
        }
    }
}
