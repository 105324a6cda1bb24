/*
 * Holds the LZW decoder state that EditorStack reads and writes: a finished flag, the early-change
 * offset, saved starting register values, the string table, the queue a string is assembled in,
 * and the cursor and end used while that queue is written out.
 */
namespace MivaFen.Inspector
{
    internal class NodeHelper
    {
        bool lineAvailable;
        int managerInitialized;
        int activeMessage;
        int lastPropStore;
        int childVariable;
        int messageCollection;

        /// <summary>
        /// Its length is the table limit AttachNetwork checks before adding an entry.
        /// </summary>
        LzwTableEntry[] stringTable;
        /// <summary>
        /// Scratch buffer that one decoded string is written into backwards before output.
        /// </summary>
        byte[] addressAvailable;

        /// <summary>
        /// Cursor and end over the queue while EditorStack writes it out.
        /// </summary>
        int lockMap;
        int rootUri;

        internal NodeHelper()
        {
            this.stringTable = new LzwTableEntry[PaneManagerContextEditor.SaveLine(1855413)];
            // Slots get fresh entries so the table can be written field by field.
            for (int i = PaneManagerContextEditor.SaveLine(1855417); i < this.stringTable.Length; i += PaneManagerContextEditor.SaveLine(1855421))
            {
                this.stringTable[i] = new LzwTableEntry();
            }

            this.addressAvailable = new byte[PaneManagerContextEditor.SaveLine(1855425)];
        }

        internal bool ExitAssistant
        {
            get { return this.lineAvailable; }
            set { this.lineAvailable = value; }
        }

        internal int EditSymbol
        {
            get { return this.managerInitialized; }
            set { this.managerInitialized = value; }
        }

        internal int AttachNetwork
        {
            get { return this.activeMessage; }
            set { this.activeMessage = value; }
        }

        internal int ReduceDialog
        {
            get { return this.lastPropStore; }
            set { this.lastPropStore = value; }
        }

        internal int JoinEmulator
        {
            get { return this.childVariable; }
            set { this.childVariable = value; }
        }

        internal int CopyLine
        {
            get { return this.messageCollection; }
            set { this.messageCollection = value; }
        }

        internal LzwTableEntry[] StringTable
        {
            get { return this.stringTable; }
        }

        internal byte[] HidePartition
        {
            get { return this.addressAvailable; }
        }

        internal int DetachStore
        {
            get { return this.lockMap; }
            set { this.lockMap = value; }
        }

        internal int PublishReference
        {
            get { return this.rootUri; }
            set { this.rootUri = value; }
        }
    }
}
