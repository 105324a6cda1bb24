/*
 * NetworkConverter orders text blocks by the direction of the first ReplaceBitmap entry. Blocks
 * marked LeftToRight are appended. A run of other-direction blocks is inserted at the position
 * where the run began, so the run ends up reversed.
 */
using MivaFen.Graphics.FormattedContent;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Mac
{
	internal class NetworkConverter : DatabaseOptions
	{
		internal override void RebuildSolution(PdfFormattedBlock activeOptions)
		{
			PdfFormattedTextBlock pdfFormattedTextBlock = activeOptions as PdfFormattedTextBlock;
			if (pdfFormattedTextBlock != null)
			{
				if (pdfFormattedTextBlock.ReplaceBitmap.Count > 0)
				{
					if (pdfFormattedTextBlock.ReplaceBitmap[0].CheckDomain == PdfTextDirection.LeftToRight)
					{
						this.activeOptions.Add(pdfFormattedTextBlock);
					}
					else if (pathInitialized == null || pathInitialized.ReplaceBitmap[0].CheckDomain == PdfTextDirection.LeftToRight)
					{
						this.activeOptions.Add(pdfFormattedTextBlock);
						lastFilter = this.activeOptions.Count - 1;
					}
					else
					{
						this.activeOptions.Insert(lastFilter, pdfFormattedTextBlock);
					}
					pathInitialized = pdfFormattedTextBlock;
					return;
				}
			}
			// Blocks that are not text, or whose ReplaceBitmap is empty, are appended and leave
			// pathInitialized unchanged.
			this.activeOptions.Add(activeOptions);
		}

		internal override DatabaseOptions InsertXmlFile()
		{
			return new NetworkConverter();
		}
	}
}
