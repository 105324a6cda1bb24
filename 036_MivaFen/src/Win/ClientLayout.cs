/*
 * Maps integer codes to text and decodes byte data with a mixed one- and two-byte scheme. A byte
 * below 128 is a code on its own. A byte of 128 or more is combined with the next byte into a
 * big-endian code. ResolveConfig fills the table and IncreaseControl looks codes up. ExtractConfig
 * and FormatDisk both walk the bytes through IncreaseControl. The encoding-direction overrides
 * return null or zero.
 */
using System.Collections.Generic;
using System.Text;

using MivaFen.Content;

namespace MivaFen.Win
{
	internal class ClientLayout: SelectionCollection
	{
		private Dictionary<int, string> codeTexts;

		internal ClientLayout()
		{
			this.codeTexts = new Dictionary<int, string>();
		}

		internal override void ResolveConfig(int code, string text)
		{
			codeTexts[code] = text;

		}

		internal override int NavigateMemory(char character)
		{
			return -1;
		}

		internal override char[] IncreaseControl(int code)
		{
			string text="";
			// A code with no registered text yields an empty array, so it adds nothing to the
			// decoded output.
			if(!codeTexts.TryGetValue(code, out text))
			{
				return "".ToCharArray();
			}
			return text.ToCharArray();
		}

		internal override byte[] OrderOptions(string text)
		{
			return null;
		}

		internal override int OrderOptions(string text, byte[] buffer, int offset)
		{
			return 0;
		}

		internal override string ListFile(byte[] buffer, int offset, int count)
		{
			return null;
		}

		internal virtual List<PdfTextGlyph> ExtractConfig(byte[] data)
		{
			List<PdfTextGlyph> glyphs=new List<PdfTextGlyph>();
			for(int index=0; index < data.Length; index++)
			{
				PdfTextGlyph glyph=new PdfTextGlyph();
				if(data[index] < 128)
				{
					glyph.IncreaseStream=data[index];
					glyph.Text=new string(IncreaseControl(data[index]));
				}
				else
				{
					// Example: bytes 0x81 0x41 give 129 * 256 + 65 = 33089; DetachPane is set to 2
					// only for these two-byte codes, and index++ skips the trail byte.
					glyph.IncreaseStream=data[index] * 256 + data[index + 1];
					glyph.DetachPane=2;
					glyph.Text=new string(IncreaseControl(glyph.IncreaseStream));
					index++;
				}
				glyphs.Add(glyph);
			}
			return glyphs;
		}

		internal virtual string FormatDisk(byte[] data)
		{
			StringBuilder builder=new StringBuilder();
			for(int index=0; index < data.Length; index++)
			{
				if(data[index] < 128)
				{
					builder.Append(IncreaseControl(data[index]));
				}
				else
				{
					// Same two-byte combination as ExtractConfig, but only the text is kept.
					builder.Append(IncreaseControl(data[index] * 256 + data[index + 1]));
					index++;
				}
			}
			return builder.ToString();
		}
	}
}
