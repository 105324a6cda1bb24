/*
 * Collects formatted blocks in an inherited list and orders the text blocks by direction. ExitView
 * puts right-to-left blocks at the front and keeps each run of left-to-right blocks in order at
 * the front. SelectGroup clears leading blank text blocks, and Build walks the list backwards to
 * give the final sequence.
 */
using System;
using MivaFen.Graphics.FormattedContent;
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
	class PageDictionary : WindowScope
	{
		/// <summary>
		/// Initializes a new instance of the PageDictionary class.
		/// </summary>
		internal PageDictionary()
		{
		}

		internal override void ExitView(PdfFormattedBlock block)
		{
			PdfFormattedTextBlock thisBlock = block as PdfFormattedTextBlock;

			if (thisBlock != null && thisBlock.ShowDomain.Count > 0)
			{
				if (thisBlock.ShowDomain[0].ProcessPane == PdfTextDirection.RightToLeft)
				{
					// Each right-to-left block goes to the front, so a run of them ends up
					// reversed: adding R1 and then R2 gives [R2, R1].
					this.valuesEnabled.Insert(0, thisBlock);
				}
				else
				{
					// The first text block, or a left-to-right block that follows a right-to-left
					// one, starts a new run at the front. activeCategory then marks where the next
					// block of that run goes, which keeps the run in order: adding R1, R2, L1, L2
					// gives [L1, L2, R2, R1].
					if (this.fontInitialized == null || this.fontInitialized.ShowDomain[0].ProcessPane == PdfTextDirection.RightToLeft)
					{
						this.valuesEnabled.Insert(0, thisBlock);
						this.activeCategory = 1;
					}
					else
					{
						this.valuesEnabled.Insert(this.activeCategory, thisBlock);
						this.activeCategory++;
					}
				}
				this.fontInitialized = thisBlock;
			}
			else
			{
				this.valuesEnabled.Add(block);
			}
		}

		internal override void SelectGroup()
		{
			int index = 0;

			while (index < this.valuesEnabled.Count)
			{
				PdfFormattedTextBlock thisBlock = this.valuesEnabled[index] as PdfFormattedTextBlock;

				if (thisBlock != null)
				{
					thisBlock.JoinToolbox(new char[] { ' ', '\r', '\n', '\t' });

					if (thisBlock.Text == string.Empty)
					{
						// The block at index 0 is kept even when it is empty. The scan stops at
						// the first text block that still has text.
						if (index > 0)
						{
							this.valuesEnabled.RemoveAt(index);
						}
					}
					else
					{
						break;
					}
				}
				index++;
			}
		}

		internal override WindowScope ToggleStore()
		{
			return new PageDictionary();
		}

		internal override PdfFormattedBlockCollection Build()
		{
			PdfFormattedBlockCollection formattedContent = new PdfFormattedBlockCollection();
			PdfFormattedTextBlock lastLTRTextBlock = null;
			int firstLTRBlockIndex = 0;

			for (int blockIndex = this.valuesEnabled.Count - 1; blockIndex >= 0; blockIndex--)
			{
				PdfFormattedTextBlock thisBlock = this.valuesEnabled[blockIndex] as PdfFormattedTextBlock;

				if (thisBlock != null && thisBlock.ShowDomain.Count > 0)
				{
					// Text blocks with no ShowDomain entries are handled like other blocks below,
					// so ShowDomain[0] is only read when the count is checked.
					if (thisBlock.ShowDomain[0].ProcessPane == PdfTextDirection.RightToLeft)
					{
						formattedContent.Add(thisBlock);
					}
					else
					{
						if (lastLTRTextBlock == null || lastLTRTextBlock.ShowDomain[0].ProcessPane == PdfTextDirection.RightToLeft)
						{
							formattedContent.Add(thisBlock);
							firstLTRBlockIndex = formattedContent.Count - 1;
						}
						else
						{
							// Inserting at the run's first position reverses ExitView's layout:
							// reading [L1, L2, R2, R1] backwards gives [R1, R2, L1, L2].
							formattedContent.Insert(firstLTRBlockIndex, thisBlock);
						}
					}
					lastLTRTextBlock = thisBlock;
				}
				else
				{
					formattedContent.Add(this.valuesEnabled[blockIndex]);
				}
			}
			return formattedContent;
		}
	}
}
