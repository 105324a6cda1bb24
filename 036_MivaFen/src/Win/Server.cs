/*
 * Decodes a double-byte scheme into a string or a list of glyphs. ExtractConfig and FormatDisk
 * classify each byte the same way. A byte below 128 becomes the same character. Lead bytes
 * 129–132, 135–159 and 224–234 join the next byte into a code looked up in keywordsSet. Bytes
 * 161–223 are looked up in variableLength. Any other byte yields nothing.
 */
using System.Collections.Generic;
using System.Text;
using MivaFen.Content;

namespace MivaFen.Win
{
	/// <summary>
	/// Represents a Japanese double-byte to Unicode encoding.
	/// </summary>
	internal partial class Server : ClientLayout
	{
		/// <summary>
		/// Indexed by byte minus 161, so byte 161 reads entry 0 and byte 223 reads entry 62.
		/// </summary>
		private int[] variableLength;

		/// <summary>
		/// Keyed by lead byte * 256 + trail byte.
		/// </summary>
		private static Dictionary<int, int> keywordsSet;

		#region EncodingBase class members implementation

		/// <summary>
		/// Converts bytes to a list of text glyphs using this encoding.
		/// </summary>
		/// <param name="reasonSet">Bytes to decode.</param>
		/// <returns>Decoded glyphs.</returns>
		internal override List<PdfTextGlyph> ExtractConfig(byte[] reasonSet)
		{
			List<PdfTextGlyph> retValue = new List<PdfTextGlyph>();
			for (int i = 0; i < reasonSet.Length; i++)
			{
				PdfTextGlyph output = null;
				if (reasonSet[i] < 128)
				{
					output = new PdfTextGlyph();
					output.IncreaseStream = reasonSet[i];
					output.Text = ((char)reasonSet[i]).ToString();
				}
				else if ((129 <= reasonSet[i] && reasonSet[i] <= 132) || (135 <= reasonSet[i] && reasonSet[i] <= 159) || (224 <= reasonSet[i] && reasonSet[i] <= 234))
				{
					output = new PdfTextGlyph();
					// Example: lead 136 and trail 159 give 136*256+159 = 34975. A lead byte at the
					// end of the input puts i + 1 out of range and throws, and so does a code that
					// is missing from keywordsSet.
					output.IncreaseStream = reasonSet[i] * 256 + reasonSet[i + 1];
					output.DetachPane = 2;
					output.Text = ((char)keywordsSet[output.IncreaseStream]).ToString();
					// Skips the trail byte that was just consumed.
					i++;
				}
				else if (161 <= reasonSet[i] && reasonSet[i] <= 223)
				{
					output = new PdfTextGlyph();
					output.IncreaseStream = reasonSet[i];
					output.Text = ((char)variableLength[reasonSet[i] - 161]).ToString();
				}

				if (output != null)
				{
					retValue.Add(output);
				}
			}

			return retValue;
		}

		/// <summary>
		/// Converts bytes to string using this encoding.
		/// </summary>
		/// <param name="reasonSet">Bytes to decode.</param>
		internal override string FormatDisk(byte[] reasonSet)
		{
			StringBuilder sBuilder = new StringBuilder();

			for (int i = 0; i < reasonSet.Length; i++)
			{
				if (reasonSet[i] < 128)
				{
					sBuilder.Append((char)reasonSet[i]);
				}
				else if ((129 <= reasonSet[i] && reasonSet[i] <= 132) || (135 <= reasonSet[i] && reasonSet[i] <= 159) || (224 <= reasonSet[i] && reasonSet[i] <= 234))
				{
					sBuilder.Append((char)keywordsSet[reasonSet[i] * 256 + reasonSet[i + 1]]);
					i++;
				}
				else if (161 <= reasonSet[i] && reasonSet[i] <= 223)
				{
					sBuilder.Append((char)variableLength[reasonSet[i] - 161]);
				}
			}

			return sBuilder.ToString();
		}

		#endregion
	}
}
