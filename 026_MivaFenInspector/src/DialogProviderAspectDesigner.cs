/*
 * Public data record with no methods: unsigned values plus three arrays of other record types,
 * which stay null until a caller fills them in.
 */
using System.Windows.Forms;
namespace MivaFen.Inspector
{
    internal class DialogProviderAspectDesigner
    {
        public uint firstContainer;
        public uint activeAddress;
        public uint userDataDisposed;
        public uint currentNode;
        public DockingPaneHelperAspectDesigner[] addressSet;
        public uint queryHeader;
        public MenuItemHelperAspectDesigner[] addressMap;
        public uint timer;
        public uint managerInstance;
        public AssistantSerializerAspectDesigner[] previousContainer;
    }
}
