/*
 * Decodes a mixed single- and double-byte encoding, either into glyphs or into a string, using the
 * same byte ranges in both methods. Bytes below 128 map to themselves. Lead bytes 129–132, 135–159
 * and 224–234 combine with the next byte into a code looked up in the shared static table. Bytes
 * 161–223 index the per-instance array.
 */
using System.Collections.Generic;
using System.Text;
using MivaFen.Content;

namespace MivaFen.Uwp
{
	/// <summary>
	/// Double-byte encoding with single-byte and double-byte character codes.
	/// </summary>
	internal partial class TeltanexProvider : ConnectionService
	{
		/// <summary>
		/// Single-byte codes to Unicode values.
		/// </summary>
		private int[] variable;

		/// <summary>
		/// Codepages codes to Unicode values.
		/// </summary>
		private static Dictionary<int, int> addressInitialized;

		/// <summary>
		/// Decode bytes to glyphs.
		/// </summary>
		internal override List<PdfTextGlyph> ShowPlugin(byte[] data)
		{
			List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();

			for (var i = 0; i < data.Length; i++)
			{
				PdfTextGlyph glyph = null;
				if (data[i] < 128)
				{
					glyph = new PdfTextGlyph();
					glyph.RegisterView = data[i];
					glyph.Text = ((char)data[i]).ToString();
				}
				else if ((data[i] >= 129 && data[i] <= 132) ||
					 (data[i] >= 135 && data[i] <= 159) ||
					 (data[i] >= 224 && data[i] <= 234))
				{
					if (i + 1 < data.Length)
					{
						// For example, lead byte 0x81 with trail byte 0x40 gives 0x81*256+0x40 =
						// 0x8140.
						var code = data[i] * 256 + data[i + 1];
						int unicode;
						if (addressInitialized.TryGetValue(code, out unicode))
						{
							glyph = new PdfTextGlyph();
							glyph.RegisterView = code;
							glyph.Allocate = 2;
							glyph.Text = ((char)unicode).ToString();
						}
					}
					// The trail byte is skipped even when the pair is not in the table or the lead
					// byte comes last, so an unmapped pair produces no glyph.
					i++;
				}
				else if (data[i] >= 161 && data[i] <= 223)
				{
					glyph = new PdfTextGlyph();
					glyph.RegisterView = data[i];
					// Subtracting 161 makes byte 161 read index 0 and byte 223 read index 62.
					glyph.Text = ((char)variable[data[i] - 161]).ToString();
				}

				// Bytes outside every range, such as 128, 160 or 235, leave glyph null and are
				// dropped.
				if (glyph != null)
				{
					glyphs.Add(glyph);
				}
			}
			return glyphs;
		}

		internal override string BuildAction(byte[] data)
		{
			StringBuilder stringBuilder = new StringBuilder();

			for (var i = 0; i < data.Length; i++)
			{
				if (data[i] < 0x80)
				{
					stringBuilder.Append((char)data[i]);
				}
				else if ((data[i] >= 0x81 && data[i] <= 0x84) ||
					 (data[i] >= 0x87 && data[i] <= 0x9F) ||
					 (data[i] >= 0xE0 && data[i] <= 0xEA))
				{
					if (i + 1 < data.Length)
					{
						int unicode;
						if (addressInitialized.TryGetValue(data[i] * 256 + data[i + 1], out unicode))
						{
							stringBuilder.Append((char)unicode);
						}
					}
					// This skips the trail byte, as ShowPlugin does.
					i++;
				}
				else if (data[i] >= 0xA1 && data[i] <= 0xDF)
				{
					stringBuilder.Append((char)variable[data[i] - 0xA1]);
				}
			}

			return stringBuilder.ToString();
		}
	}
}
