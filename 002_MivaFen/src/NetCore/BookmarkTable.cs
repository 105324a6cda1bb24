namespace MivaFen.NetCore
{
    internal class BookmarkTable
    {
        private int rows;

        private int columns;

        private int horizontalRegions;

        private int verticalRegions;
 
        private int dataCodewords;

        private int errorCodewords;

        private int blockCount;

        private int blockErrorCodewords;

        internal BookmarkTable(int rows, int columns, int horizontalRegions, int verticalRegions, int dataCodewords, int errorCodewords, int blockCount, int blockErrorCodewords)
        {
            this.rows = rows;

            this.columns = columns;

            this.horizontalRegions = horizontalRegions;

            this.verticalRegions = verticalRegions;

            this.dataCodewords = dataCodewords;

            this.errorCodewords = errorCodewords;

            this.blockCount = blockCount;

            this.blockErrorCodewords = blockErrorCodewords;
        }

        internal int ClearConnection
        {
            get
            {
                return this.rows;
            }
        }

        internal int ViewAddin
        {
            get
            {
                return this.columns;
            }
        }

        internal int InsertRegistry
        {
            get
            {
                return (this.rows - 2 * this.verticalRegions) / this.verticalRegions;
            }
        }

        internal int UpdateFile
        {
            get
            {
                return (this.columns - 2 * this.horizontalRegions) / this.horizontalRegions;
            }
        }

        internal int ConnectTemplate
        {
            get
            {
                return this.horizontalRegions;
            }
        }

        internal int DetachCommand
        {
            get
            {
                return this.verticalRegions;
            }
        }

        internal int DisposeView
        {
            get
            {
                return this.InsertRegistry * this.verticalRegions;
            }
        }

        internal int ExitTreeNode
        {
            get
            {
                return this.UpdateFile * this.horizontalRegions;
            }
        }

        internal int BatchBuildMemory
        {
            get
            {
                return this.dataCodewords;
            }
        }

        internal int ConnectQueue
        {
            get
            {
                return this.errorCodewords;
            }
        }

        internal int DisposeGroup
        {
            get
            {
                return this.blockCount;
            }
        }

        internal int OrderDockingPane
        {
            get
            {
                return this.blockErrorCodewords;
            }
        }
    }
}
