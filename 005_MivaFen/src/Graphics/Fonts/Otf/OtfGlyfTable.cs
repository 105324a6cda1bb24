/*
 * Holds the glyf table as raw bytes copied from the stream, plus Offset and Index values that
 * callers assign. Read never touches those two, so they stay zero until set.
 */
using System.IO;

namespace MivaFen.Graphics.Fonts.Otf
{
    /// <summary>
    /// Represents a glyphs in the OTF font.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class OtfGlyfTable : OtfTable
    {
        #region Private Fields

        private uint offset;
        private ushort index;

        #endregion

        #region Constructors

        internal OtfGlyfTable()
        {
            tag = Tag.glyf;
        }

        #endregion

        #region Internal Properties

        internal uint Offset
        {
            get { return offset; }
            set { offset = value; }
        }

        internal ushort Index
        {
            get { return index; }
            set { index = value; }
        }

        #endregion

        #region Internal Methods

        internal static OtfGlyfTable Read(Stream stream, uint length)
        {
            long start = stream.Position;

            OtfGlyfTable table = new OtfGlyfTable();

            // A length of 0 skips this check; otherwise the whole table must fit between the start
            // position and the end of the stream.
            if (length > 0)
                table.IsValid = start + length <= stream.Length;

            table.tableData = new byte[length];
            // Bytes past the end of the stream are not read, so with a short stream the tail of
            // tableData stays zero, as new arrays start zeroed.
            stream.Read(table.tableData, 0, (int)length);

            return table;
        }

        #endregion
    }
}
