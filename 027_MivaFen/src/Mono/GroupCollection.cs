/*
 * Parses a table holding a flat array of uint rows plus one ushort start index per language group,
 * and looks up a row by group number and by position within that group.
 */
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class GroupCollection : OtfTable
	{
		ushort flags;
		ushort char2GlyphMap3Offset;
		uint[] char2GlyphMap3Rows;
		ushort[] langGroupCharMap3StartOffset;

		internal GroupCollection()
		{
			this.tag = 1129333068;
		}
			
		internal uint[] GenerateOutline
		{
			get
			{
                return this.char2GlyphMap3Rows;
			}
		}
			
		/// <summary>
		/// After two header ushorts, reads the group count and the row count, sizes both arrays,
		/// reads a uint base offset, and then fills the per-group start indices. The rows are read
		/// from dataStart plus that base offset. A nonzero userDataSet sets IsValid to whether that
		/// many bytes remain.
		/// </summary>
		internal static GroupCollection RemoveLine(Stream generatorToken, uint userDataSet)
		{
            long dataStart = generatorToken.Position;
			GroupCollection LangGroupCharMapList = new GroupCollection();

			if (userDataSet > 0)
			{
                LangGroupCharMapList.IsValid = dataStart + userDataSet <= generatorToken.Length;
			}

            LangGroupCharMapList.flags = SaveSolution(generatorToken, ref LangGroupCharMapList.isValid);
            LangGroupCharMapList.char2GlyphMap3Offset = SaveSolution(generatorToken, ref LangGroupCharMapList.isValid);

            ushort langGroupCount = SaveSolution(generatorToken, ref LangGroupCharMapList.isValid);
            LangGroupCharMapList.langGroupCharMap3StartOffset = new ushort[langGroupCount];

            ushort langGroupCharMap3RowCount = SaveSolution(generatorToken, ref LangGroupCharMapList.isValid);
            LangGroupCharMapList.char2GlyphMap3Rows = new uint[langGroupCharMap3RowCount];

            uint char2GlpyphMap3BaseOffset = SaveDatabase(generatorToken, ref LangGroupCharMapList.isValid);
            DeleteTeltanex(generatorToken, LangGroupCharMapList.langGroupCharMap3StartOffset, ref LangGroupCharMapList.isValid);

            generatorToken.Seek(dataStart + char2GlpyphMap3BaseOffset, SeekOrigin.Begin);
            DisposePage(generatorToken, LangGroupCharMapList.char2GlyphMap3Rows, ref LangGroupCharMapList.isValid);

			return LangGroupCharMapList;
		}

        /// <summary>
        /// Adds userDataSet to the start index of group generatorToken: a start of 10 plus 3 reads
        /// row 13. A result outside the row array returns 0. generatorToken itself is not
        /// range-checked, so it must be below the group count.
        /// </summary>
        internal uint TestToolbox(int generatorToken, int userDataSet)
		{
            int glyphOffset = langGroupCharMap3StartOffset[generatorToken] + userDataSet;
            if (glyphOffset < 0 || glyphOffset >= this.char2GlyphMap3Rows.Length)
            {
                return 0;
            }
            return this.char2GlyphMap3Rows[glyphOffset];
		}
	}
}
