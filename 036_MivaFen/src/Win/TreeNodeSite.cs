using MivaFen;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Win
{
	// Visual index ordering of text blocks for RTL, LTR mixed text
	internal class ViewEditor: ActivityQueue
	{
		// Create block collection 
		internal ViewEditor()
		{
		}

		// Add block to item at the end of collection or before the block with RTL draw order
		internal override void QuoteRegistry(PdfFormattedBlock previousMessage)
		{
			PdfFormattedTextBlock textBlock = previousMessage as PdfFormattedTextBlock;
			if (textBlock != null)
				if (textBlock.TestPage.Count > 0)
				{
					if (textBlock.TestPage[0].ViewVector == PdfTextDirection.LeftToRight)
					this.previousMessage.Add(textBlock);
					else if ((this.dataInitialized == null) || (this.dataInitialized.TestPage[0].ViewVector == PdfTextDirection.LeftToRight)) // new block is RtL
					{
						this.previousMessage.Add(textBlock);
						// Starts a new right-to-left run here; later blocks of the same run are
						// inserted at this index, so the run comes out reversed. For example, X
						// then right-to-left A, B, C gives X, C, B, A.
						namesMap = this.previousMessage.Count - 1;
					}
					else
						this.previousMessage.Insert(namesMap, textBlock);

					this.dataInitialized  = textBlock;
					return;
				}

			this.previousMessage.Add(previousMessage);
		}

		// Make new editor of the same kind
		internal override ActivityQueue UncheckConfig()
		{
			return new ViewEditor();
		}
	}

	// Visual index ordering of text blocks for RTL, LTR mixed text
	internal class TreeNodeSite : ActivityQueue
	{
		// Create block collection 
		internal TreeNodeSite()
		{
		}

		// Add block to item at the end of collection or before the block with RTL draw order
		internal override void QuoteRegistry(PdfFormattedBlock previousMessage)
		{
			PdfFormattedTextBlock textBlock = previousMessage as PdfFormattedTextBlock;
			if (textBlock != null)
				if (textBlock.TestPage.Count > 0)
				{
					// Each right-to-left block goes to the front, so right-to-left blocks end up
					// in reverse arrival order.
					if (textBlock.TestPage[0].ViewVector == PdfTextDirection.RightToLeft)
						this.previousMessage.Insert(0, textBlock);
					else if ((this.dataInitialized == null) || (this.dataInitialized.TestPage[0].ViewVector == PdfTextDirection.RightToLeft))
					{
						this.previousMessage.Insert(0, textBlock);
						// A new left-to-right run sits at the front. Later blocks of the run go
						// after it, at a rising index, so the run keeps its reading order.
						namesMap = 1;
					}
					else
					{
						this.previousMessage.Insert(namesMap, textBlock);
						namesMap++;
					}

					this.dataInitialized = textBlock;
					return;
				}

			// Non-text blocks and text blocks with an empty TestPage keep their arrival order at
			// the end.
			this.previousMessage.Add(previousMessage);
		}

		// Remove end EOLs, spaces, tabs
		internal override void TestEditor()
		{
			for (int i = 0; i < this.previousMessage.Count; i++)
			{
				PdfFormattedTextBlock block = this.previousMessage[i] as PdfFormattedTextBlock;
				if (block != null)
				{
					block.DisposeMethod(new char[] { ' ', '\r', '\n', '\t' });

					// Stops at the first block that still has text. Only empty blocks before it
					// are touched.
					if (block.Text != "")
						break;
					else if (i > 0)
					{
						this.previousMessage.RemoveAt(i);
						i--;
					}
				}
			}
		}

		// Make editor with reverse index order
		internal override ActivityQueue UncheckConfig()
		{
			return new TreeNodeSite();
		}

		// Build line blocks in reverse order
		internal override PdfFormattedBlockCollection BatchBuildWindow()
		{
			PdfFormattedBlockCollection currentBatch = new PdfFormattedBlockCollection();

			PdfFormattedTextBlock prevTextBlock = null;
			int tickSize = 0;
			// Walks the blocks backwards. Right-to-left blocks come out reversed, while each
			// left-to-right run keeps its original order. Text blocks without TestPage
			// entries are added as they come, like non-text blocks.
			for (int i = this.previousMessage.Count - 1; i >= 0; i--)
			{
				PdfFormattedTextBlock textBlock = this.previousMessage[i] as PdfFormattedTextBlock;
				if ((textBlock != null) && (textBlock.TestPage.Count > 0))
				{
					if (textBlock.TestPage[0].ViewVector == PdfTextDirection.RightToLeft)
						currentBatch.Add(textBlock);
					else if ((prevTextBlock == null) || (prevTextBlock.TestPage[0].ViewVector == PdfTextDirection.RightToLeft))
					{
						currentBatch.Add(textBlock);
						tickSize = currentBatch.Count - 1;
					}
					else
						currentBatch.Insert(tickSize, textBlock);

					prevTextBlock = textBlock;
				}
				else
					currentBatch.Add(this.previousMessage[i]);
			}

			return currentBatch;
		}
	}
}
