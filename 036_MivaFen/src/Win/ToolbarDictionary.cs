/*
 * Builds one handler per subtable of the root, chosen by each entry's OpenDatabase type, and
 * queries the handlers in table order. RegisterClient asks each handler's SelectSolution about a
 * ResourceResolver. SelectSolution(CommandAttribute) asks each handler's DisconnectMemory, but
 * only after the command's first element passes the root's EnableTreeNode. In both, the first
 * handler that answers true ends the search, so earlier entries take priority.
 */
namespace MivaFen.Win
{
    internal class ToolbarDictionary : MemoryInvoker
    {
        private IconProvider[] m_FontServers;

        public ToolbarDictionary(TextFileStream root)
        {
            // root is stored in the base-class field, which exposes it through DisconnectMemory
            // and lets OrderDockingPane use it.
            this.root = root;

            this.m_FontServers = new IconProvider[root.OpenPartition.Length];

            for (int i = 0; i < this.m_FontServers.Length; i++)
            {
                // Types 6, 7 and 8 all go through ConfigType.IncreaseSelection, which receives the
                // entry as a TemplateManager.
                switch (root.OpenPartition[i].OpenDatabase)
                {
                    case 1:
                        this.m_FontServers[i] = new NetworkSerializer((DiskInfo)(root.OpenPartition[i]));
                        break;
                    case 2:
                        this.m_FontServers[i] = new BuilderSerializer((ControlHelper)(root.OpenPartition[i]));
                        break;
                    case 3:
                        this.m_FontServers[i] = new DeploymentStack((PackageEditor)(root.OpenPartition[i]));
                        break;
                    case 4:
                        this.m_FontServers[i] = new ProjectScope((StubLayout)(root.OpenPartition[i]));
                        break;
                    case 5:
                        this.m_FontServers[i] = new BuilderInvoker((FunctionQueue)(root.OpenPartition[i]));
                        break;
                    case 6:
                        this.m_FontServers[i] = ConfigType.IncreaseSelection((TemplateManager)(root.OpenPartition[i]));
                        break;
                    case 7:
                        this.m_FontServers[i] = ConfigType.IncreaseSelection((TemplateManager)(root.OpenPartition[i]));
                        break;
                    case 8:
                        this.m_FontServers[i] = ConfigType.IncreaseSelection((TemplateManager)(root.OpenPartition[i]));
                        break;
                    default:
                        break;
                }
            }
        }

        internal override bool RegisterClient(ResourceResolver loader)
        {
            bool result = false;

            for (int i = 0; i < this.m_FontServers.Length; i++)
            {
                // An empty handler array leaves result false.
                result = this.m_FontServers[i].SelectSolution(loader);

                if (result)
                {
                    break;
                }
            }

            return result;
        }

        internal override bool SelectSolution(CommandAttribute loader)
        {
            bool result = false;

            // An empty command never matches, and a command whose first element EnableTreeNode
            // rejects is refused before any handler is asked.
            if (loader.SelectDisk == 0)
            {
                return false;
            }

            if (!this.OrderDockingPane(loader.GenerateToolbar[0]))
            {
                return false;
            }

            for (int i = 0; i < this.m_FontServers.Length; i++)
            {
                result = this.m_FontServers[i].DisconnectMemory(loader);

                if (result)
                {
                    break;
                }
            }

            return result;
        }

        internal override bool OrderDockingPane(int value)
        {
            return this.root.EnableTreeNode(value);
        }
    }
}
