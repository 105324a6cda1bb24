/*
 * Sets marker values on a tree's queue entries when the template manager behind a form loader has
 * its outline flag set. The constants name small integer slots, and TemplateManager holds that
 * flag together with an eight-slot array.
 */
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Mono
{
    class DiskLayout
    {
        internal const int syncObjectHandle = 0;
        internal const int firstNode = 1;
        internal const int nodeInstance = 2;
        internal const int handlerID = 3;
        /// <summary>
        /// Shares the value 3 with handlerID.
        /// </summary>
        internal const int nodeID = 3;
        internal const int lastCaption = 4;
        internal const int optionsLength = 5;
        internal const int outputList = 6;
        internal const int nodePosition = 7;
        internal const int nodeAvailable = 8;
    }
    class StreamSet : AssemblyProvider
    {
        public bool Register(FormLoader syncObjectHandle, OtfFont firstNode, TeltanexTree nodeInstance)
        {
            // The cast throws if ReduceResource holds another type; a false flag leaves every
            // entry unchanged.
            if (!((TemplateManager)syncObjectHandle.ReduceResource).AddOutline) return false;
            // Entries must hold at least this many items, or indexing throws.
            int count = nodeInstance.AttachConfig;
            QueueProvider[] entries = nodeInstance.ClearServer;
            // For each entry where SplitSymbol is true, an odd RemoveDomain result gives 9 and an
            // even one gives 8 (5 gives 9, 4 gives 8, -3 gives 9 because -3 % 2 is -1); each such
            // entry also sets bit 0x01000000 in activeColor.
            for (int i = 0; i < count; i++) if (entries[i].SplitSymbol()) { int value = entries[i].RemoveDomain(); entries[i].AttachConfig = (byte)((value % 2 != 0) ? 9 : 8); nodeInstance.activeColor |= 0x01000000; }
            return false;
        }
    }
    internal class TemplateManager
    {
        private bool syncObjectHandle;
        private bool firstNode;
        private DomainEventArgs nodeInstance;
        private int[] handlerID;
        internal TemplateManager()
        {
            handlerID = new int[8];
            nodeInstance = null;
        }

        internal bool AddOutline { get { return syncObjectHandle; } set { syncObjectHandle = value; } }
        internal bool ListPage { get { return firstNode; } set { firstNode = value; } }
        /// <summary>
        /// With no setter here, this stays null after construction.
        /// </summary>
        internal DomainEventArgs DisconnectFile { get { return nodeInstance; } }
        internal int[] DisposeMethod { get { return handlerID; } }
    }
}
