/*
 * Parses a table whose header holds a format value, a column count and four offsets measured from
 * the table's start, then follows each non-zero offset to nested structures. These are two
 * DeploymentLoader objects, an AssistantAttribute array and a row-by-column grid of
 * PartitionService entries. An offset of zero leaves the matching property null. After parsing,
 * the stream is left wherever the last nested read ended, not after the header. ReduceQueue looks
 * up one grid cell, and SaveClient defers to the first loader.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Win
{
    internal class ClientFactory:DeviceContext
    {
        protected ushort urlList;
        private DeploymentLoader logToken;
        private DeploymentLoader parentLock;
        /// <summary>
        /// Column count of the grid, read from the header; it sizes each row and is used to index
        /// the flat offset list.
        /// </summary>
        private int previousName;
        private AssistantAttribute[] queryToken;
        private PartitionService[][] firstData;
        public ClientFactory()
        {
        }
        internal ushort BuildCondition
        {
            get
            {
                return urlList;
            }
            set
            {
                urlList = value;
            }
        }
        internal DeploymentLoader CheckImage
        {
            get
            {
                return logToken;
            }
        }
        internal DeploymentLoader QuoteControl
        {
            get
            {
                return parentLock;
            }
        }
        internal int SortProcess
        {
            get
            {
                return previousName;
            }
        }
        internal AssistantAttribute[] ReduceView
        {
            get
            {
                return queryToken;
            }
        }
        internal PartitionService[][] PublishDialog
        {
            get
            {
                return firstData;
            }
        }
        internal static ClientFactory AllocateQueue(Stream nodeDisposed)
        {
            // Every header offset is added to this position, so the stream must sit at the table's
            // first byte when AllocateQueue is called.
            long start = nodeDisposed.Position;
            ClientFactory table = new ClientFactory();
            // Header order is fixed: format, first loader offset, second loader offset, column
            // count, record offset, grid offset. Reading in any other order assigns every field
            // the wrong value.
            table.urlList = OtfTable.CloneConnection(nodeDisposed, ref table.isValid);
            ushort firstOffset = OtfTable.CloneConnection(nodeDisposed, ref table.isValid);
            ushort secondOffset = OtfTable.CloneConnection(nodeDisposed, ref table.isValid);
            table.previousName = (int)OtfTable.CloneConnection(nodeDisposed, ref table.isValid);
            ushort recordOffset = OtfTable.CloneConnection(nodeDisposed, ref table.isValid);
            ushort matrixOffset = OtfTable.CloneConnection(nodeDisposed, ref table.isValid);
            if(firstOffset > 0)
            {
                nodeDisposed.Seek(start + firstOffset, SeekOrigin.Begin);
                table.logToken = DeploymentLoader.AllocateQueue(nodeDisposed);
            }
            if(secondOffset > 0)
            {
                nodeDisposed.Seek(start + secondOffset, SeekOrigin.Begin);
                table.parentLock = DeploymentLoader.AllocateQueue(nodeDisposed);
            }
            if(recordOffset > 0)
            {
                nodeDisposed.Seek(start + recordOffset, SeekOrigin.Begin);
                table.queryToken = ConfigScope.AllocateQueue(nodeDisposed);
            }
            if(matrixOffset > 0)
            {
                nodeDisposed.Seek(start + matrixOffset, SeekOrigin.Begin);
                ushort rowCount = OtfTable.CloneConnection(nodeDisposed, ref table.isValid);
                // Offsets are stored row by row, so 3 rows of 2 columns give 6 entries, and row 1,
                // column 0 is entry 1*2+0 = 2.
                ushort[] offsets = new ushort[rowCount * table.previousName];
                OtfTable.SelectComponent(nodeDisposed, offsets, ref table.isValid);
                table.firstData = new PartitionService[(int)rowCount][];
                for(int row = 0; row < (int)rowCount; row++)
                {
                    table.firstData[row] = new PartitionService[table.previousName];
                    for(int column = 0; column < table.previousName; column++)
                    {
                        // A zero cell offset leaves that grid slot null.
                        if(offsets[row * table.previousName + column] != 0)
                        {
                            // Cell offsets are relative to the grid's own start (table start plus
                            // matrixOffset), not to the table start.
                            nodeDisposed.Seek(start + matrixOffset + offsets[row * table.previousName + column], SeekOrigin.Begin);
                            table.firstData[row][column] = PartitionService.AllocateQueue(nodeDisposed);
                        }
                    }
                }
            }
            return table;
        }
        internal PartitionService ReduceQueue(int nodeDisposed, int rootVariable)
        {
            PartitionService result = null;
            // A row or column beyond the grid's bounds gives null instead of an exception. Cells
            // whose offset was zero also give null.
            if(nodeDisposed < this.firstData.Length)
            {
                if(this.firstData[nodeDisposed] != null && rootVariable < this.firstData[nodeDisposed].Length)
                {
                    result = this.firstData[nodeDisposed][rootVariable];
                }
            }
            return result;
        }
        internal override bool SaveClient(int nodeDisposed)
        {
            return logToken.SaveClient(nodeDisposed);
        }
        public override string ToString()
        {
            // Returns a fixed string obtained from ConnectionSerializer.
            return ConnectionSerializer.SplitSolution(163357);
        }
    }
}
