/*
 * Parses a table whose header is six ushorts: a first value and a column count kept on the table,
 * plus four offsets measured from the table's start. The offsets lead to two DriveToken
 * sub-tables, an array read by MemoryStream.UnregisterDomain and a three-level array of
 * DirectoryCollection records. A zero offset marks a part as absent and leaves it null.
 * FreeResource reads the three-level array by index, and CheckRegistry passes its query to the
 * first DriveToken.
 */
using System.IO;

// Disable missing comments warning
#pragma warning disable 1591

namespace MivaFen.Xamarin.Android
{
    internal class MethodToken : Menu
    {
        protected ushort addressSet;
        /// <summary>
        /// Number of records in each row of the nested array; it also sets how many offsets are
        /// read per row.
        /// </summary>
        protected int messageToken;
        private DriveToken addressAvailable;
        private DriveToken logCount;
        private StreamTree[] parentQuery;
        /// <summary>
        /// Indexed [entry][row][column]. A slot is null where its stored offset was zero, and the
        /// whole array is null when its header offset is zero.
        /// </summary>
        private DirectoryCollection[][][] currentReason;

        public MethodToken()
        {
        }

        internal ushort OrderAssistant
        {
            get { return addressSet; }
            set { addressSet = value; }
        }

        internal int PrintTemplate
        {
            get { return messageToken; }
            set { messageToken = value; }
        }

        internal DriveToken ListAssembly
        {
            get { return addressAvailable; }
        }

        internal DriveToken RemoveQueue
        {
            get { return logCount; }
        }

        internal StreamTree[] QuoteToolbox
        {
            get { return parentQuery; }
        }

        internal DirectoryCollection[][][] DeleteReference
        {
            get { return currentReason; }
        }

        internal static MethodToken UnregisterDomain(Stream rootSyncObject)
        {
            // Every offset in this table is added to this start position before seeking.
            long position = rootSyncObject.Position;
            MethodToken table = new MethodToken();

            table.addressSet = EnableProject(rootSyncObject, ref table.isValid);
            ushort seek = EnableProject(rootSyncObject, ref table.isValid);
            ushort position2 = EnableProject(rootSyncObject, ref table.isValid);
            table.messageToken = EnableProject(rootSyncObject, ref table.isValid);
            ushort addressList = EnableProject(rootSyncObject, ref table.isValid);
            ushort currentReasonOffset = EnableProject(rootSyncObject, ref table.isValid);

            if (seek > 0)
            {
                long startOpenTypeTableParse = rootSyncObject.Seek(position + seek, SeekOrigin.Begin);
                table.addressAvailable = DriveToken.UnregisterDomain(rootSyncObject);
            }

            if (position2 > 0)
            {
                long glyphDataParsePosition = rootSyncObject.Seek(position + position2, SeekOrigin.Begin);
                table.logCount = DriveToken.UnregisterDomain(rootSyncObject);
            }

            if (addressList > 0)
            {
                rootSyncObject.Seek(position + addressList, SeekOrigin.Begin);
                table.parentQuery = MemoryStream.UnregisterDomain(rootSyncObject);
            }

            // The block at this offset starts with an entry count and that many ushort offsets,
            // each measured from the block's start.
            if (currentReasonOffset > 0)
            {
                long long_loca = rootSyncObject.Seek(position + currentReasonOffset, SeekOrigin.Begin);

                ushort outlineTableCount = EnableProject(rootSyncObject, ref table.isValid);

                ushort[] long_locaOffsetsOffsets = new ushort[outlineTableCount];
                AllocateDomain(rootSyncObject, long_locaOffsetsOffsets, ref table.isValid);
                table.currentReason = new DirectoryCollection[outlineTableCount][][];

                for (int i = 0; i < outlineTableCount; i++)
                {
                    // Each entry begins with its row count, followed by rows × columns ushort
                    // record offsets measured from the entry's start.
                    long currentPosition = rootSyncObject.Seek(position + currentReasonOffset + long_locaOffsetsOffsets[i], SeekOrigin.Begin);
                    ushort outlineCount = EnableProject(rootSyncObject, ref table.isValid);

                    // Example: 3 rows and 2 columns need 12 bytes of offsets. If fewer bytes
                    // remain, the table is marked invalid and the entry gets an empty array
                    // instead of an oversized allocation. The long cast keeps the product from
                    // overflowing int.
                    long offsetBytes = (long)outlineCount * table.messageToken * 2;
                    if (offsetBytes > rootSyncObject.Length - rootSyncObject.Position)
                    {
                        table.isValid = false;
                        table.currentReason[i] = new DirectoryCollection[0][];
                        continue;
                    }

                    table.currentReason[i] = new DirectoryCollection[outlineCount][];
                    ushort[] long_locaOffsets = new ushort[outlineCount * table.messageToken];
                    AllocateDomain(rootSyncObject, long_locaOffsets, ref table.isValid);

                    for (int j = 0; j < outlineCount; j++)
                    {
                        table.currentReason[i][j] = new DirectoryCollection[table.messageToken];
                        for (int k = 0; k < table.messageToken; k++)
                        {
                            // A zero offset means no record, so the slot stays null and
                            // FreeResource returns null for it.
                            if (long_locaOffsets[j * table.messageToken + k] != 0)
                            {
                                // Example: table start 100, block offset 40, entry offset 6 and
                                // record offset 10 seek to 156.
                                rootSyncObject.Seek(position + currentReasonOffset + long_locaOffsetsOffsets[i] +
                                                        long_locaOffsets[j * table.messageToken + k],
                                                    SeekOrigin.Begin);
                                table.currentReason[i][j][k] = DirectoryCollection.UnregisterDomain(rootSyncObject);
                            }
                        }
                    }
                }
            }

            return table;
        }

        /// <summary>
        /// Returns null instead of throwing when the nested array is missing, an index is past the
        /// end, or the row is null. Example: FreeResource(0, 1, 2) reads currentReason[0][1][2]
        /// only if entry 0 has at least two rows and that row has at least three columns.
        /// </summary>
        internal DirectoryCollection FreeResource(int rootSyncObject, int childReason, int uriLength)
        {
            DirectoryCollection table = null;
            if (currentReason != null && rootSyncObject < currentReason.Length)
            {
                if (childReason < currentReason[rootSyncObject].Length &&
                    currentReason[rootSyncObject][childReason] != null &&
                    uriLength < currentReason[rootSyncObject][childReason].Length)
                {
                    table = currentReason[rootSyncObject][childReason][uriLength];
                }
            }
            return table;
        }

        internal override bool CheckRegistry(int rootSyncObject)
        {
            // Needs the first DriveToken, which is set only when its header offset was non-zero.
            return this.addressAvailable.CheckRegistry(rootSyncObject);
        }

        public override string ToString()
        {
            // The text is a fixed string fetched from TemplateToken.
            return TemplateToken.ListMethod(131403);
        }
    }
}
