/*
 * Maps integer codes to text and decodes byte strings into that text. A byte below 128 is a
 * one-byte code. Any other byte starts a two-byte code, with the lead byte as the high half.
 * BuildActivator returns one PdfTextGlyph per code and SelectFile returns the joined text. Both
 * share the same lookup and the same byte-splitting rule. The encoding members return -1, null or
 * 0.
 */
using System.Collections.Generic;
using System.Text;
using MivaFen.Content;

namespace MivaFen.Uwp
{
	internal class DriveProvider : WindowOptions
	{
		Dictionary<int, string> lastReason;

		internal DriveProvider()
		{
			this.lastReason = new Dictionary<int, string>();
		}

		internal override void UpdateFile(int activeCategory, string nextLine)
		{
			this.lastReason[activeCategory] = nextLine;
		}

		internal override int QuoteResource(char activeCategory)
		{
			return -1;
		}

		internal override char[] BatchBuildComponent(int activeCategory)
		{
			string activeCategory1 = "";
			// On a miss TryGetValue sets the out value to null, so the empty array is returned
			// explicitly.
			if (!this.lastReason.TryGetValue(activeCategory, out activeCategory1))
				return "".ToCharArray();
			return activeCategory1.ToCharArray();
		}

		internal override byte[] OrderPage(string activeCategory)
		{
			return null;
		}

		internal override int OrderPage(string activeCategory, byte[] nextLine, int manager)
		{
			return 0;
		}

		internal override string SearchPlugin(byte[] activeCategory, int nextLine, int manager)
		{
			return null;
		}

		internal virtual List<PdfTextGlyph> BuildActivator(byte[] activeCategory)
		{
			List<PdfTextGlyph> result = new List<PdfTextGlyph>();

			for (int i = 0; i < activeCategory.Length; i++)
			{
				PdfTextGlyph glyph = new PdfTextGlyph();
				if (activeCategory[i] < 128)
				{
					glyph.NavigateEditor = activeCategory[i];
					glyph.Text = new string(this.BatchBuildComponent(activeCategory[i]));
				}
				else
				{
					// A lead byte in the last position has no second byte, so it is dropped.
					if (i + 1 >= activeCategory.Length)
						break;
					// Big-endian pair: bytes 0x81 0x40 give 0x81 * 256 + 0x40 = 33088.
					glyph.NavigateEditor = activeCategory[i] * 256 + activeCategory[i + 1];
					// Only two-byte glyphs get JoinToolbox set to 2; single-byte glyphs keep
					// PdfTextGlyph's default.
					glyph.JoinToolbox = 2;
					glyph.Text = new string(this.BatchBuildComponent(glyph.NavigateEditor));
					// Skips the second byte that was just consumed.
					++i;
				}
				result.Add(glyph);
			}
			return result;
		}

		internal virtual string SelectFile(byte[] activeCategory)
		{
			StringBuilder result = new StringBuilder();
			for (int i = 0; i < activeCategory.Length; i++)
			{
				if (activeCategory[i] < 128)
					result.Append(this.BatchBuildComponent(activeCategory[i]));
				else
				{
					// As in BuildActivator, a lead byte in the last position is dropped.
					if (i + 1 >= activeCategory.Length)
						break;
					result.Append(this.BatchBuildComponent(activeCategory[i] * 256 + activeCategory[i + 1]));
					++i;
				}
			}
			return result.ToString();
		}
	}
}
