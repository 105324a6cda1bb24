/*
 * Reads a lookup list: a count, then that many offsets, each resolved against the stream position
 * on entry to load one lookup. The reader that builds the lookups depends on which list argument
 * is non-null. A non-null tableList selects TextFileStream; otherwise a non-null bookList selects
 * ReferenceEditor. When both are null, the lookups array stays filled with nulls.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    /// <summary>
    /// Array of lookup tables.
    /// </summary>
    internal class EditorConverter : OtfTable
    {
        private ushort lookupCount;
        private ushort[] lookupOffsets;
        private MenuContext[] lookups;

        internal EditorConverter() { }


        internal ushort CheckStub { get { return this.lookupCount; } set { this.lookupCount = value; } }
        internal ushort[] ReduceActivity { get { return this.lookupOffsets; } set { this.lookupOffsets = value; } }
        internal MenuContext[] IncreaseForm { get { return this.lookups; } set { this.lookups = value; } }

        internal static EditorConverter CheckDialog(
            Stream buffer,
            int tableLength,
            LineToken tableList,
            ServerHelper bookList)
        {
            long tableStartPosition = buffer.Position;
            EditorConverter aTable = new EditorConverter();

            if (tableLength > 0)
            {
                // When a length is given, the table is marked valid only if it fits inside the
                // stream; a length of 0 or less skips this check.
                aTable.IsValid = tableStartPosition + tableLength <= buffer.Length;
            }

            aTable.lookupCount = OtfTable.DetachMethod(buffer, ref aTable.isValid);
            aTable.lookupOffsets = new ushort[aTable.lookupCount];
            OtfTable.ReduceImage(buffer, aTable.lookupOffsets, ref aTable.isValid);

            aTable.lookups = new MenuContext[aTable.lookupCount];
            if (tableList != null)
            {
                for (int i = 0; i < aTable.lookupCount; i++)
                {
                    buffer.Seek(tableStartPosition + aTable.lookupOffsets[i], SeekOrigin.Begin);
                    // Passes 0 as the length, so TextFileStream skips its own bounds check.
                    aTable.lookups[i] = TextFileStream.CheckDialog(buffer, 0, tableList);
                }
            }
            else if (bookList != null)
            {
                for (int i = 0; i < aTable.lookupCount; i++)
                {
                    buffer.Seek(tableStartPosition + aTable.lookupOffsets[i], SeekOrigin.Begin);
                    aTable.lookups[i] = ReferenceEditor.CheckDialog(buffer, 0, bookList);
                }
            }

            return aTable;
        }
    }
}
