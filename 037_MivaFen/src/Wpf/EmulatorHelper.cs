/*
 * Gathers formatted blocks in an order that keeps right-to-left text first, then rebuilds the
 * reading order on output. JoinNode reorders blocks as they arrive and records the last text block
 * and its run length. ChangeActivity prunes empty leading text, and FormatResource reverses the
 * stored list.
 */
using MivaFen.Graphics.FormattedContent;
using MivaFen.Graphics.Text;
using System;
namespace MivaFen.Wpf
{
	internal class EmulatorHelper : Project
	{
		internal EmulatorHelper()
		{
		}
		/// <summary>
		/// Each right-to-left block goes to index 0, and a run of other text blocks stays in order
		/// at the front. Adding RTL A, LTR B, LTR C gives [A], then [B,A] with run length 1, then
		/// [B,C,A]. A non-text or empty text block is appended at the end and leaves the run state
		/// unchanged.
		/// </summary>
		internal override void JoinNode(PdfFormattedBlock syncMessage)
		{
			PdfFormattedTextBlock optionsHandle = syncMessage as PdfFormattedTextBlock;
			if (optionsHandle != null)
			{
				if (optionsHandle.SavePartition.Count > 0)
				{
					if (optionsHandle.SavePartition[0].AllocateComponent == MivaFen.Graphics.Text.PdfTextDirection.RightToLeft)
					{
						this.activeCancel.Insert(0, optionsHandle);
					}
					else if (uriInstance == null || uriInstance.SavePartition[0].AllocateComponent == MivaFen.Graphics.Text.PdfTextDirection.RightToLeft)
					{
						this.activeCancel.Insert(0, optionsHandle);
						lineLength = 1;
					}
					else
					{
						this.activeCancel.Insert(lineLength, optionsHandle);
						lineLength++;
					}
					uriInstance = optionsHandle;
					return;
				}
			}
			this.activeCancel.Add(syncMessage);
		}
		/// <summary>
		/// Each text block gets the whitespace characters, and the scan stops at the first text
		/// block still holding text. Emptied blocks after index 0 are removed, while the one at
		/// index 0 is kept.
		/// </summary>
		internal override void ChangeActivity()
		{
			int syncMessage = 0;
			while(syncMessage < this.activeCancel.Count)
			{
				PdfFormattedTextBlock text = this.activeCancel[syncMessage] as PdfFormattedTextBlock;
				if(text != null)
				{
					text.DisconnectProcess(new char[]{' ', '\r', '\n', '\t'});
					if(text.Text != "")
					{
						break;
					}
					if(syncMessage > 0)
					{
						this.activeCancel.RemoveAt(syncMessage);
					}
				}
				syncMessage++;
			}
		}
		internal override Project QuoteBuilder()
		{
			return new EmulatorHelper();
		}
		/// <summary>
		/// Walks the stored list backwards: right-to-left blocks are appended, and each further
		/// block of a non-RTL run is inserted before the run's first block. [B,C,A] becomes [A],
		/// then [A,C], then [A,B,C].
		/// </summary>
		internal override PdfFormattedBlockCollection FormatResource()
		{
			PdfFormattedBlockCollection result = new PdfFormattedBlockCollection();
			PdfFormattedTextBlock last = null;
			int node = 0;
			int data;
			for (data = activeCancel.Count - 1; data >= 0; data--)
			{
				PdfFormattedTextBlock block = activeCancel[data] as PdfFormattedTextBlock;
				if (block != null && block.SavePartition.Count > 0)
				{
					if (block.SavePartition[0].AllocateComponent == MivaFen.Graphics.Text.PdfTextDirection.RightToLeft)
					{
						result.Add(block);
					}
					else if (last == null || last.SavePartition[0].AllocateComponent == MivaFen.Graphics.Text.PdfTextDirection.RightToLeft)
					{
						result.Add(block);
						node = result.Count - 1;
					}
					else
					{
						result.Insert(node, block);
					}
					last = block;
				}
				else
				{
					result.Add(activeCancel[data]);
				}
			}
			return result;
		}
	}
}
