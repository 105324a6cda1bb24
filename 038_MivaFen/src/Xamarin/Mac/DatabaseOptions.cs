/*
 * DatabaseOptions gathers formatted blocks into one ordered collection and derives figures from
 * them: the largest DisableComponent value, the largest InsertXmlFile value, and the sum of the
 * PrintXmlFile values. UnregisterAddin uses that sum, the paragraph's indents, an optional bullet
 * and the alignment to work out a starting horizontal offset. RebuildSolution adds blocks, and
 * subclasses override it to reorder blocks by text direction. DeleteQueue combines neighbouring
 * blocks, and DisableComponent drops empty text blocks at the end. InsertXmlFile returns a fresh
 * instance of the same concrete type.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Mac
{
	internal class DatabaseOptions
	{
		protected PdfFormattedBlockCollection activeOptions;

		private bool parentFilter;

		private bool messageCount;

		private bool cancelID;

		private PdfFormattedParagraph versionPosition;

		private double pathSet;

		private double namesInstance;

		protected PdfFormattedTextBlock pathInitialized;

		protected int lastFilter;

		internal DatabaseOptions()
		{
			activeOptions = new PdfFormattedBlockCollection();
			// Subclasses use lastFilter as an insertion index and pathInitialized as the previous
			// text block they placed, so both start unset.
			lastFilter = -1;
			pathInitialized = null;
		}

		internal PdfFormattedBlockCollection PrintXmlFile
		{
			get
			{
				return activeOptions;
			}
		}

		internal double ClearBookmark
		{
			get
			{
				double num = 0.0;
				for (int i = 0; i < activeOptions.Count; i++)
				{
					// The result is the largest value among the blocks, or 0 when there are none.
					num = Math.Max(num, activeOptions[i].DisableComponent);
				}
				return num;
			}
		}

		internal double OrderProcess
		{
			get
			{
				double num = 0.0;
				int num2 = 0;
				while (num2 < activeOptions.Count)
				{
					num = Math.Max(num, activeOptions[num2].InsertXmlFile);
					num2++;
				}
				return num;
			}
		}

		internal double CheckDomain
		{
			get
			{
				double num = 0.0;
				int num2 = 0;
				while (num2 < activeOptions.Count)
				{
					// The result is the sum over all blocks, which UnregisterAddin subtracts from
					// the free width to align the content.
					num += activeOptions[num2].PrintXmlFile;
					num2++;
				}
				return num;
			}
		}

		internal bool ClearMenu
		{
			get
			{
				return parentFilter;
			}
			set
			{
				parentFilter = value;
			}
		}

		internal bool AddStub
		{
			get
			{
				return messageCount;
			}
			set
			{
				messageCount = value;
			}
		}

		internal bool UncheckEmulator
		{
			get
			{
				return cancelID;
			}
			set
			{
				cancelID = value;
			}
		}

		internal PdfFormattedParagraph DetachQueue

		{
			get
			{
				return versionPosition;
			}
			set
			{
				versionPosition = value;
			}
		}

		internal double ExtractFile
		{
			get
			{
				return pathSet;
			}
			set
			{
				pathSet = value;
			}
		}

		internal double ReduceSymbol
		{
			get
			{
				return namesInstance;
			}
			set
			{
				namesInstance = value;
			}
		}

		internal virtual PdfFormattedBlockCollection FindPane()
		{
			return activeOptions;
		}

		internal static double UnregisterAddin(DatabaseOptions activeOptions, double parentFilter)
		{
			// The bullet width is counted only when a bullet exists and AddStub is false.
			double num = ((activeOptions.DetachQueue.Bullet == null || activeOptions.AddStub) ? 0.0 : activeOptions.DetachQueue.Bullet.PrintXmlFile);
			// The free width is parentFilter minus both indents and the bullet width. The
			// first-line indent is left out of it.
			double num2 = parentFilter - activeOptions.DetachQueue.LeftIndentation - activeOptions.DetachQueue.RightIndentation - num;
			double num3 = activeOptions.DetachQueue.LeftIndentation + num;
			// When AddStub is true, a non-negative FirstLineIndent shifts the start. When AddStub
			// is false, a negative FirstLineIndent is subtracted, which moves the start right by
			// its size.
			if (activeOptions.AddStub && activeOptions.DetachQueue.FirstLineIndent >= 0.0)
			{
				num3 += activeOptions.DetachQueue.FirstLineIndent;
			}
			if (!activeOptions.AddStub)
			{
				if (activeOptions.DetachQueue.FirstLineIndent < 0.0)
				{
					num3 -= activeOptions.DetachQueue.FirstLineIndent;
				}
			}
			// As an example, take parentFilter 100, left indent 10, right indent 5, no bullet,
			// AddStub true, FirstLineIndent 4, CheckDomain 60 and center alignment. That gives a
			// free width of 85 and a start of 14 + (85 - 60) / 2 = 26.5.
			if (activeOptions.DetachQueue.HorizontalAlign == PdfStringHorizontalAlign.Center)
			{
				num3 += (num2 - activeOptions.CheckDomain) / 2.0;
			}
			else if (activeOptions.DetachQueue.HorizontalAlign == PdfStringHorizontalAlign.Right)
			{
				num3 = num3 + num2 - activeOptions.CheckDomain;
			}
			return num3;
		}

		internal virtual void RebuildSolution(PdfFormattedBlock activeOptions)
		{
			this.activeOptions.Add(activeOptions);
		}

		internal void DeleteQueue()
		{
			// num marks the block that absorbs the others and num2 marks the candidate after it.
			// After a removal num2 is not increased, because RemoveAt moves the next block into
			// that slot. With fewer than two blocks, nothing happens.
			int num = 0;
			int num2 = 1;
			while (true)
			{
				if (num2 >= activeOptions.Count)
				{
					break;
				}
				if (activeOptions[num].CheckDomain(activeOptions[num2]))
				{
					activeOptions[num].ClearMenu(activeOptions[num2]);
					activeOptions.RemoveAt(num2);
				}
				else
				{
					num++;
					num2 = num + 1;
				}
			}
		}

		internal virtual void DisableComponent()
		{
			// Scans backward from the end. A text block that is still empty after PublishCommand
			// is removed, unless it is at index 0. The scan stops at the first non-empty text
			// block and skips blocks that are not text.
			for (int num = activeOptions.Count - 1; num >= 0; num--)
			{
				PdfFormattedTextBlock pdfFormattedTextBlock = activeOptions[num] as PdfFormattedTextBlock;
				if (pdfFormattedTextBlock == null)
				{
					continue;
				}
				pdfFormattedTextBlock.PublishCommand(" \r\n\t".ToCharArray());
				if (!(pdfFormattedTextBlock.Text == ""))
				{
					break;
				}
				if (num > 0)
				{
					activeOptions.RemoveAt(num);
				}
			}
		}

		internal virtual DatabaseOptions InsertXmlFile()
		{
			return new DatabaseOptions();
		}
	}
}
