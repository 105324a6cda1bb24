/*
 * Holds the CFF table as an uninterpreted byte copy. Read records the current position, checks the
 * declared length against the stream, and copies that many bytes into tableData.
 */
using System.IO;

namespace MivaFen.Graphics.Fonts.Otf
{
	/// <summary>
	/// Represents a CFF table in the OTF font.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class OtfCffTable : OtfTable
	{
        #region Constructors

        internal OtfCffTable()
		{
			tag = Tag.CFF;
		}

        #endregion

        #region Internal Methods

        internal static OtfCffTable Read(Stream stream, uint length)
        {
            long start = stream.Position;
            
			OtfCffTable table = new OtfCffTable();

            // A length of 0 skips the range check. For example, start 100, length 50 and stream
            // length 140 give 150 > 140, so IsValid becomes false.
            if (length > 0)
                table.IsValid = start + length <= stream.Length;

            table.tableData = new byte[length];
            int bytesRead = stream.Read(table.tableData, 0, (int)length);

			return table;
        }

        #endregion
    }
}
