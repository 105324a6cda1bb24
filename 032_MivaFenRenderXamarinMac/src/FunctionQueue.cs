/*
 * Hands out PluginInvoker nodes from a reusable linked chain that starts at a head node placed at
 * (32767, 32767).
 */
namespace MivaFen.Render.Xamarin.Mac
{
    class FunctionQueue
    {
        PluginInvoker head;
        PluginInvoker current;

        internal FunctionQueue()
        {
            CleanControl();
        }

        /// <summary>
        /// Takes the node after current and creates and links a new one only when the chain is too
        /// short. A reused node gets its four values overwritten and its uriCount and logInstance
        /// links cleared, and in both cases the node then becomes current.
        /// </summary>
        internal PluginInvoker UpdateSolution(int x, int y, int length, int value)
        {
            PluginInvoker p = this.current.firstCancel;
            if (p == null)
            {
                p = new PluginInvoker(x, y, length, value);
                this.current.firstCancel = p;
            }
            else
            {
                p.lineInstance = x;
                p.sessionMap = y;
                p.versionInitialized = length;
                p.messageLength = value;
                p.uriCount = null;
                p.logInstance = null;
            }

            this.current = this.current.firstCancel;

            return p;
        }

        /// <summary>
        /// Rewinds to the head, so later calls reuse the existing nodes from the start.
        /// </summary>
        internal void LoadBitmap()
        {
            current = head;
        }

        internal void CleanControl()
        {
            // Drops the whole chain and starts again from a fresh head.
            head = current = new PluginInvoker(32767, 32767, 0, 0);
        }
    }
}
