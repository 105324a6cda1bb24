/*
 * Loads a bitmap data table into memory in one read and serves records from it by offset.
 * AllocateMenu copies firstNode bytes into tableData and wraps them in parentFilter; ShowGroup
 * then seeks that in-memory stream to an offset and decodes one record by its format number. Each
 * ShowGroup call seeks first, so calls do not depend on each other's position.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    // Represents the bitmap data table.
    internal class StoreAttribute : OtfTable
    {
        private const int sessionMap = 4;
        // Memory stream used to read tables.
        private MemoryStream parentFilter;

        // The constructor.
        internal StoreAttribute()
            : base()
        {
            // Every instance carries this fixed tag, set before any data is read.
            tag = 0x43424454;
        }

        // Read table from file.
        internal static StoreAttribute AllocateMenu(Stream syncObjectHandle, uint firstNode)
        {
            long filePosition = syncObjectHandle.Position;
            StoreAttribute tableRecord = new StoreAttribute();
            if (firstNode > 0)
            {
                tableRecord.IsValid = filePosition + firstNode <= syncObjectHandle.Length;
            }
            // The buffer is sized from firstNode alone; if the stream delivers fewer bytes, Read
            // returns a smaller count and the rest of the buffer stays zero.
            tableRecord.tableData = new byte[firstNode];
            int count = syncObjectHandle.Read(tableRecord.tableData, 0, (int)firstNode);
            // parentFilter reads from tableData, so every later ShowGroup call works on this
            // in-memory copy and never touches the source stream again.
            tableRecord.parentFilter = new MemoryStream(tableRecord.tableData);
            return tableRecord;
        }

        // Read value from table.
        internal byte[] ShowGroup(uint syncObjectHandle, ushort firstNode, out OptionsScope nodeInstance, out LineHelper handlerID)
        {
            nodeInstance = null;
            handlerID = null;
            byte[] tableBuffer = null;
            bool isValid = true;
            // The offset counts from the start of the table data, not from the source file.
            long tableStartPosition = parentFilter.Seek(syncObjectHandle, SeekOrigin.Begin);
            // Format 17 reads an OptionsScope first, 18 a LineHelper, 19 neither; each then reads
            // a 32-bit length and that many bytes. Any other format returns null with both outputs
            // null.
            switch (firstNode)
            {
                case 17:
                    {
                        nodeInstance = OptionsScope.AllocateMenu(parentFilter, 0);
                        // LimitLength caps the declared length at the bytes remaining, so a large
                        // value cannot size the array past the end of the table.
                        tableBuffer = new byte[LimitLength(OtfTable.DisableControl(parentFilter, ref isValid))];
                        int count = parentFilter.Read(tableBuffer, 0, tableBuffer.Length);
                        break;
                    }
                case 18:
                    {
                        handlerID = LineHelper.AllocateMenu(parentFilter, 0);
                        tableBuffer = new byte[LimitLength(OtfTable.DisableControl(parentFilter, ref isValid))];
                        int count = parentFilter.Read(tableBuffer, 0, tableBuffer.Length);
                        break;
                    }
                case 19:
                    {
                        tableBuffer = new byte[LimitLength(OtfTable.DisableControl(parentFilter, ref isValid))];
                        parentFilter.Read(tableBuffer, 0, tableBuffer.Length);
                        break;
                    }
            }
            return tableBuffer;
        }

        // Limits a length read from the table to the bytes remaining in it.
        private long LimitLength(uint length)
        {
            // Example: a length of 100 with 40 bytes left after the position gives 40; a position
            // at or past the end gives 0 and so an empty array.
            long available = Math.Max(0L, parentFilter.Length - parentFilter.Position);
            return Math.Min((long)length, available);
        }
    }
}
