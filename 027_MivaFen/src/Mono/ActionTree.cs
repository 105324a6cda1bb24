/*
 * Keeps a line's blocks in visual order for mixed-direction text. LoadPath places each text block
 * according to the direction of its first run. UpdateTreeNode walks the stored order backwards to
 * recover the arrival order. The inherited lineCollection and lastVariable carry the previous
 * block and the next insertion slot between LoadPath calls.
 */
using MivaFen.Graphics.FormattedContent;
using MivaFen.Graphics.Text;

namespace MivaFen.Mono
{
	internal class ActionTree : QueueStream
	{
		internal ActionTree()
		{
		}

		/// <summary>
		/// Example with arrival order R1, L1, L2, R2. R1 gives [R1]. L1 follows a right-to-left
		/// block, so it goes to 0 and sets the slot to 1: [L1,R1]. L2 goes to slot 1: [L1,L2,R1].
		/// R2 goes to 0: [R2,L1,L2,R1]. Non-text blocks and text blocks with no runs are appended.
		/// </summary>
		internal override void LoadPath(PdfFormattedBlock activeUserData)
		{
			PdfFormattedTextBlock pdfFormattedTextBlock = activeUserData as PdfFormattedTextBlock;
			if (pdfFormattedTextBlock != null && pdfFormattedTextBlock.LoadConnection.Count > 0)
			{
				if (pdfFormattedTextBlock.LoadConnection[0].ReduceAssistant == PdfTextDirection.RightToLeft)
				{
					this.activeUserData.Insert(0, pdfFormattedTextBlock);
				}
				else if (this.lineCollection == null || this.lineCollection.LoadConnection[0].ReduceAssistant == PdfTextDirection.RightToLeft)
				{
					this.activeUserData.Insert(0, pdfFormattedTextBlock);
					this.lastVariable = 1;
				}
				else
				{
					this.activeUserData.Insert(this.lastVariable, pdfFormattedTextBlock);
					this.lastVariable++;
				}
				this.lineCollection = pdfFormattedTextBlock;
				return;
			}
			this.activeUserData.Add(activeUserData);
		}

		/// <summary>
		/// Scans from the front and drops empty text blocks past index 0 until one is non-empty.
		/// The i-- after a removal keeps the block that shifts into slot i from being skipped.
		/// </summary>
		internal override void ListOutline()
		{
			for (int i = 0; i < this.activeUserData.Count; i++)
			{
				PdfFormattedTextBlock pdfFormattedTextBlock = this.activeUserData[i] as PdfFormattedTextBlock;
				if (pdfFormattedTextBlock != null)
				{
					pdfFormattedTextBlock.DisableStream(new char[]
					{
						' ',
						'\r',
						'\n',
						'\t'
					});
					if (!(pdfFormattedTextBlock.Text == ""))
					{
						break;
					}
					if (i > 0)
					{
						this.activeUserData.RemoveAt(i);
						i--;
					}
				}
			}
		}

		internal override QueueStream RemoveFunction()
		{
			return new ActionTree();
		}

		/// <summary>
		/// Walking [R2,L1,L2,R1] from the end gives [R1], then [R1,L2] with num 1, then L1 inserted
		/// at 1 for [R1,L1,L2], then [R1,L1,L2,R2], which is the arrival order.
		/// </summary>
		internal override PdfFormattedBlockCollection UpdateTreeNode()
		{
			PdfFormattedBlockCollection pdfFormattedBlockCollection = new PdfFormattedBlockCollection();
			PdfFormattedTextBlock lineCollection = null;
			int num = 0;
			for (int i = this.activeUserData.Count - 1; i >= 0; i--)
			{
				PdfFormattedTextBlock pdfFormattedTextBlock = this.activeUserData[i] as PdfFormattedTextBlock;
				if (pdfFormattedTextBlock != null)
				{
					if (pdfFormattedTextBlock.LoadConnection[0].ReduceAssistant == PdfTextDirection.RightToLeft)
					{
						pdfFormattedBlockCollection.Add(pdfFormattedTextBlock);
					}
					else if (lineCollection == null || lineCollection.LoadConnection[0].ReduceAssistant == PdfTextDirection.RightToLeft)
					{
						pdfFormattedBlockCollection.Add(pdfFormattedTextBlock);
						num = pdfFormattedBlockCollection.Count - 1;
					}
					else
					{
						pdfFormattedBlockCollection.Insert(num, pdfFormattedTextBlock);
					}
					lineCollection = pdfFormattedTextBlock;
				}
				else
				{
					pdfFormattedBlockCollection.Add(this.activeUserData[i]);
				}
			}
			return pdfFormattedBlockCollection;
		}
	}
}
