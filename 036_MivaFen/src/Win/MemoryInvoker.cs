/*
 * Base for a table of handlers: it holds the root object, exposed read-only through
 * DisconnectMemory, and its three virtual checks all return false until a subclass such as
 * ToolbarDictionary overrides them and sets root.
 */
namespace MivaFen.Win
{
    internal class MemoryInvoker
    {
        protected MenuContext root;
        public MemoryInvoker()
        {
        }

        internal MenuContext DisconnectMemory
        {
            get
            {
                return this.root;
            }
        }

        internal virtual bool SelectSolution(CommandAttribute loader)
        {
            return false;
        }

        internal virtual bool RegisterClient(ResourceResolver loader)
        {
            return false;
        }

        internal virtual bool OrderDockingPane(int value)
        {
            return false;
        }
    }
}
