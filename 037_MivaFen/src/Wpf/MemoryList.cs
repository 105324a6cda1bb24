/*
 * Decodes a mixed one- and two-byte encoding, either into glyph records or directly into a string,
 * classifying bytes the same way in both. rootLog and lastOutput must hold entries before either
 * method runs.
 */
using System.Collections.Generic;
using System.Text;
using MivaFen.Content;

namespace MivaFen.Wpf
{
	internal partial class MemoryList : ResourceOptions
	{
		private int[] rootLog;
		private static Dictionary<int, int> lastOutput;

		internal override List<PdfTextGlyph> HideDialog(byte[] handlerHeader)
		{
			List<PdfTextGlyph> TestDisk = new List<PdfTextGlyph>();

			for (int i = 0; i < handlerHeader.Length; i++)
			{
				PdfTextGlyph pdfGlyph = null;
				if (handlerHeader[i] < 128)
				{
					pdfGlyph = new PdfTextGlyph();
					pdfGlyph.SelectActivator = handlerHeader[i];
					pdfGlyph.Text = ((char)handlerHeader[i]).ToString();
				}
				else if (handlerHeader[i] >= 129 && handlerHeader[i] <= 132 || handlerHeader[i] >= 135 && handlerHeader[i] <= 159 || handlerHeader[i] >= 224 && handlerHeader[i] <= 234)
				{
					// A lead byte in 129–132, 135–159 or 224–234 joins the following byte into one
					// code; for example, 130 then 160 gives 130*256+160 = 33440, which is looked
					// up in lastOutput. The loop then skips the trailing byte, so a lead byte must
					// not be the last in the array.
					pdfGlyph = new PdfTextGlyph();
					pdfGlyph.SelectActivator = handlerHeader[i] * 256 + handlerHeader[i + 1];
					pdfGlyph.CloseConnection = 2;
					pdfGlyph.Text = ((char)lastOutput[pdfGlyph.SelectActivator]).ToString();
					i++;
				}
				else if (handlerHeader[i] >= 161 && handlerHeader[i] <= 223)
				{
					// Bytes 161–223 index rootLog from zero: 161 reads entry 0, 223 entry 62.
					pdfGlyph = new PdfTextGlyph();
					pdfGlyph.SelectActivator = handlerHeader[i];
					pdfGlyph.Text = ((char)rootLog[handlerHeader[i] - 161]).ToString();
				}

				// Bytes outside every range (128, 133, 134, 160, 235–255) yield no glyph and are
				// dropped.
				if (pdfGlyph != null)
				{
					TestDisk.Add(pdfGlyph);
				}
			}

			return TestDisk;
		}

		internal override string ToggleQueue(byte[] handlerHeader)
		{
			StringBuilder result = new StringBuilder();

			for (int i = 0; i < handlerHeader.Length; i++)
			{
				if (handlerHeader[i] < 128)
				{
					result.Append((char)handlerHeader[i]);
				}
				else if (handlerHeader[i] >= 129 && handlerHeader[i] <= 132 || handlerHeader[i] >= 135 && handlerHeader[i] <= 159 || handlerHeader[i] >= 224 && handlerHeader[i] <= 234)
				{
					// Same rule as HideDialog: the trailing byte forms the code and is skipped.
					result.Append((char)lastOutput[handlerHeader[i] * 256 + handlerHeader[i + 1]]);
					i++;
				}
				else if (handlerHeader[i] >= 161 && handlerHeader[i] <= 223)
				{
					result.Append((char)rootLog[handlerHeader[i] - 161]);
				}
			}

			return result.ToString();
		}
	}
}
