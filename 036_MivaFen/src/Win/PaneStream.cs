using System.Collections.Generic;
using System.Text;
using MivaFen.Content;

namespace MivaFen.Win
{
	internal partial class PaneStream : ActionSerializer
	{
		/// <summary>
		/// The list allow to get the internal character code of the font based on its char name.
		/// </summary>
		private int[] handlerInstance;

		/// <summary>
		/// The list allow to get the internal character code of the font based on its char name.
		/// </summary>
		private static Dictionary<int, int> nameHandle;

		/// <summary>
		/// Converts the byte array to character list.
		/// </summary>
		/// <param name="data">The source byte array.</param>
		/// <returns>Character list.</returns>
		internal override List<PdfTextGlyph> OrderEditor(byte[] data)
		{
			// Bytes below 0x80 map to themselves, bytes 0xA1 to 0xDF go through the single-byte
			// table, and the listed lead bytes start a two-byte code; any other byte yields no
			// glyph and is skipped.
			List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();

			for (int i = 0; i < data.Length; i++)
			{
				PdfTextGlyph wordGlyph = null;

				if (data[i] < 0x80)
				{
					wordGlyph = new PdfTextGlyph();
					wordGlyph.GenerateToolbar = data[i];
					wordGlyph.Text = ((char)data[i]).ToString();
				}
				else if (data[i] >= 0x81 && data[i] <= 0x84 ||
					data[i] >= 0x87 && data[i] <= 0x9F ||
					data[i] >= 0xE0 && data[i] <= 0xEA)
				{
					wordGlyph = new PdfTextGlyph();
					// The lead byte is the high byte, so 0x81 followed by 0x40 gives the code
					// 0x8140; the trailing byte must exist, otherwise the index runs past the
					// array.
					wordGlyph.GenerateToolbar = data[i] * 256 + data[i + 1];
					wordGlyph.SelectDisk = 2;
					wordGlyph.Text = ((char)nameHandle[wordGlyph.GenerateToolbar]).ToString();
					// Consumes the trailing byte so it is not decoded again as a character of its
					// own.
					i++;
				}
				else if (data[i] >= 0xA1 && data[i] <= 0xDF)
				{
					wordGlyph = new PdfTextGlyph();
					wordGlyph.GenerateToolbar = data[i];
					// The table is indexed from 0xA1, so the byte 0xA1 reads entry 0 and 0xDF
					// reads entry 62.
					wordGlyph.Text = ((char)handlerInstance[data[i] - 0xA1]).ToString();
				}

				if (wordGlyph != null)
				{
					glyphs.Add(wordGlyph);
				}
			}
			return glyphs;
		}

		internal override string UpdateTemplate(byte[] data)
		{
			// Uses the same byte ranges as OrderEditor and skips the same bytes, so both methods
			// produce the same text for the same input.
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < data.Length; i++)
			{
				if (data[i] < 0x80)
				{
					stringBuilder.Append((char)data[i]);
				}
				else if (data[i] >= 0x81 && data[i] <= 0x84 ||
					data[i] >= 0x87 && data[i] <= 0x9F ||
					data[i] >= 0xE0 && data[i] <= 0xEA)
				{
					// A two-byte code with no entry in the dictionary throws instead of being
					// skipped.
					stringBuilder.Append((char)nameHandle[data[i] * 256 + data[i + 1]]);
					i++;
				}
				else if (data[i] >= 0xA1 && data[i] <= 0xDF)
				{
					stringBuilder.Append((char)handlerInstance[data[i] - 0xA1]);
				}
			}
			return stringBuilder.ToString();
		}
	}
}
