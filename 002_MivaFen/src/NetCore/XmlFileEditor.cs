namespace MivaFen.NetCore
{
    internal class XmlFileEditor
    {
        private bool endOfData;

        private int earlyChange;

        private int codeLength;
        private int code;
        private int oldCode;
        private int nextCode;

        private SymbolHelper[] table;
        private byte[] decodedBytes;

        private int decodedPosition;

        private int decodedLength;

        internal XmlFileEditor()
        {
            this.table = new SymbolHelper[8192];

            for (int i = 0; i < this.table.Length; i++)
                this.table[i] = new SymbolHelper();

            this.decodedBytes = new byte[4097];
        }

        internal bool InsertRegistry
        {
            get { return this.endOfData; }
            set { this.endOfData = value; }
        }

        internal int UpdateFile
        {
            get { return this.earlyChange; }
            set { this.earlyChange = value; }
        }

        internal int ConnectTemplate
        {
            get { return this.codeLength; }
            set { this.codeLength = value; }
        }

        internal int DetachCommand
        {
            get { return this.code; }
            set { this.code = value; }
        }

        internal int DisposeView
        {
            get { return this.oldCode; }
            set { this.oldCode = value; }
        }

        internal int ExitTreeNode
        {
            get { return this.nextCode; }
            set { this.nextCode = value; }
        }

        internal SymbolHelper[] BatchBuildMemory
        {
            get { return this.table; }
        }

        internal byte[] ConnectQueue
        {
            get { return this.decodedBytes; }
        }

        internal int DisposeGroup
        {
            get { return this.decodedPosition; }
            set { this.decodedPosition = value; }
        }

        internal int OrderDockingPane
        {
            get { return this.decodedLength; }
            set { this.decodedLength = value; }
        }
    }
}
