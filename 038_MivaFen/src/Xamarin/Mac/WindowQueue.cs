/*
 * WindowQueue reorders blocks for right-to-left layout. RebuildSolution puts each RightToLeft text
 * block at the front and keeps runs of other-direction blocks in their original order.
 * DisableComponent clears empty text blocks from the front. FindPane builds a separate collection
 * by walking the blocks backward.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Mac
{
	internal class WindowQueue : DatabaseOptions
	{
		internal override void RebuildSolution(PdfFormattedBlock activeOptions)
		{
			PdfFormattedTextBlock pdfFormattedTextBlock = activeOptions as PdfFormattedTextBlock;
			if (pdfFormattedTextBlock != null)
			{
				if (pdfFormattedTextBlock.ReplaceBitmap.Count > 0)
				{
					if (pdfFormattedTextBlock.ReplaceBitmap[0].CheckDomain == PdfTextDirection.RightToLeft)
					{
						this.activeOptions.Insert(0, pdfFormattedTextBlock);
					}
					else if (pathInitialized == null || pathInitialized.ReplaceBitmap[0].CheckDomain == PdfTextDirection.RightToLeft)
					{
						this.activeOptions.Insert(0, pdfFormattedTextBlock);
						lastFilter = 1;
					}
					else
					{
						this.activeOptions.Insert(lastFilter, pdfFormattedTextBlock);
						lastFilter++;
					}
					pathInitialized = pdfFormattedTextBlock;
					return;
				}
			}
			// Non-text blocks are appended at the end, so lastFilter, which counts from the front,
			// stays valid.
			this.activeOptions.Add(activeOptions);
		}

		internal override void DisableComponent()
		{
			int i = 0;
			while (i < activeOptions.Count)
			{
				PdfFormattedTextBlock pdfFormattedTextBlock = activeOptions[i] as PdfFormattedTextBlock;
				if (pdfFormattedTextBlock != null)
				{
					// Unlike the base version, this scans forward and calls SavePane. It does not
					// advance i after a removal, because the next block moves into slot i. Index 0
					// is never removed.
					pdfFormattedTextBlock.SavePane(" \r\n\t".ToCharArray());
					if (!(pdfFormattedTextBlock.Text == ""))
					{
						break;
					}
					if (i > 0)
					{
						activeOptions.RemoveAt(i);
						continue;
					}
				}
				i++;
			}
		}

		internal override DatabaseOptions InsertXmlFile()
		{
			return new WindowQueue();
		}

		internal override PdfFormattedBlockCollection FindPane()
		{
			// The result is a new collection, and activeOptions is left unchanged. Walking
			// backward, a run of blocks that are not RightToLeft is inserted at the run's starting
			// index, which restores the run's original order, while RightToLeft blocks and
			// non-text blocks are appended.
			PdfFormattedBlockCollection pdfFormattedBlockCollection = new PdfFormattedBlockCollection();
			PdfFormattedTextBlock pdfFormattedTextBlock = null;
			int count = 0;
			for (int num = activeOptions.Count - 1; num >= 0; num--)
			{
				PdfFormattedTextBlock pdfFormattedTextBlock2 = activeOptions[num] as PdfFormattedTextBlock;
				if (pdfFormattedTextBlock2 != null)
				{
					if (pdfFormattedTextBlock2.ReplaceBitmap[0].CheckDomain == PdfTextDirection.RightToLeft)
					{
						pdfFormattedBlockCollection.Add(pdfFormattedTextBlock2);
					}
					else if (pdfFormattedTextBlock == null || pdfFormattedTextBlock.ReplaceBitmap[0].CheckDomain == PdfTextDirection.RightToLeft)
					{
						pdfFormattedBlockCollection.Add(pdfFormattedTextBlock2);
						count = pdfFormattedBlockCollection.Count - 1;
					}
					else
					{
						pdfFormattedBlockCollection.Insert(count, pdfFormattedTextBlock2);
					}
					pdfFormattedTextBlock = pdfFormattedTextBlock2;
				}
				else
				{
					pdfFormattedBlockCollection.Add(activeOptions[num]);
				}
			}
			return pdfFormattedBlockCollection;
		}
	}
}
