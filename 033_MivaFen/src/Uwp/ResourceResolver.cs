/*
 * Collects formatted blocks and derives measurements from them: the largest EnableConfig and
 * UnregisterMenu values and the summed AttachDeployment. ClearCommand combines these with the
 * paragraph settings to give a starting x. ConnectPath merges neighbouring blocks, and
 * EnableConfig strips trailing whitespace text. Virtual members let derived classes change adding,
 * returning and creating lines.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Uwp
{
	/// <summary>
	/// A line of formatted content blocks.
	/// </summary>
	internal class ResourceResolver
	{
		protected PdfFormattedBlockCollection currentCaption;
		private bool selectConfig;
		private bool addEditor;
		private bool orderToolbox;
		private PdfFormattedParagraph paragraph;
		private double hideQueue;
		private double checkCommand;
		protected PdfFormattedTextBlock timerID;
		protected int previousVariable;

		internal ResourceResolver()
		{
			currentCaption = new PdfFormattedBlockCollection();
			previousVariable = -1;
			timerID = null;
		}

		internal PdfFormattedBlockCollection AttachDeployment
		{
			get { return currentCaption; }
		}

		/// <summary>
		/// Both maxima start at 0, so an empty line, or one with only negative values, reports 0.
		/// </summary>
		internal double SelectBitmap
		{
			get
			{
				double max = 0;
				for (int i = 0; i < currentCaption.Count; i++)
				{
					max = Math.Max(max, currentCaption[i].EnableConfig);
				}
				return max;
			}
		}

		internal double SplitTemplate
		{
			get
			{
				double max = 0;
				for (int i = 0; i < currentCaption.Count; i++)
				{
					max = Math.Max(max, currentCaption[i].UnregisterMenu);
				}
				return max;
			}
		}

		/// <summary>
		/// ClearCommand uses this sum as the content width when aligning.
		/// </summary>
		internal double LoadDeployment
		{
			get
			{
				double total = 0;
				for (int i = 0; i < currentCaption.Count; i++)
				{
					total += currentCaption[i].AttachDeployment;
				}
				return total;
			}
		}

		internal bool SelectConfig
		{
			get { return selectConfig; }
			set { selectConfig = value; }
		}

		internal bool AddEditor
		{
			get { return addEditor; }
			set { addEditor = value; }
		}

		internal bool OrderToolbox
		{
			get { return orderToolbox; }
			set { orderToolbox = value; }
		}

		internal PdfFormattedParagraph HideDisk
		{
			get { return paragraph; }
			set { paragraph = value; }
		}

		internal double HideQueue
		{
			get { return hideQueue; }
			set { hideQueue = value; }
		}

		internal double CheckCommand
		{
			get { return checkCommand; }
			set { checkCommand = value; }
		}

		internal virtual PdfFormattedBlockCollection PrintProject()
		{
			return currentCaption;
		}

		/// <summary>
		/// HideDisk must be set, since it is read without a null check. No bullet width is reserved
		/// when there is no bullet or when AddEditor is true.
		/// </summary>
		internal static double ClearCommand(ResourceResolver line, double width)
		{
			double bulletWidth;
			if (line.HideDisk.Bullet == null || line.AddEditor)
			{
				bulletWidth = 0;
			}
			else
			{
				bulletWidth = line.HideDisk.Bullet.AttachDeployment;
			}

			double availableWidth = width - line.HideDisk.LeftIndentation - line.HideDisk.RightIndentation - bulletWidth;
			double x = line.HideDisk.LeftIndentation + bulletWidth;
			// A non-negative first-line indent shifts x only when AddEditor is true. A negative
			// one moves x right by its size only when AddEditor is false.
			if (line.AddEditor && line.HideDisk.FirstLineIndent >= 0)
			{
				x += line.HideDisk.FirstLineIndent;
			}
			if (!line.AddEditor && line.HideDisk.FirstLineIndent < 0)
			{
				x -= line.HideDisk.FirstLineIndent;
			}

			// Example: width 500, indents 20 and 30, bullet 10, no first-line indent, content 200.
			// Available width is 440, so centred x = 30 + 120 = 150; right-aligned x would be 270.
			if (line.HideDisk.HorizontalAlign == PdfStringHorizontalAlign.Center)
			{
				x += (availableWidth - line.LoadDeployment) / 2;
			}
			else if (line.HideDisk.HorizontalAlign == PdfStringHorizontalAlign.Right)
			{
				x = x + availableWidth - line.LoadDeployment;
			}

			return x;
		}

		internal virtual void SelectImage(PdfFormattedBlock block)
		{
			currentCaption.Add(block);
		}

		/// <summary>
		/// A block that accepts its neighbour absorbs it, the neighbour is removed, and the same
		/// block is then tried against the next one. For A, B, C where A takes B but not C, the
		/// result is A+B, C.
		/// </summary>
		internal void ConnectPath()
		{
			int current = 0;
			int next = 1;
			while (next < currentCaption.Count)
			{
				if (currentCaption[current].LoadDeployment(currentCaption[next]))
				{
					currentCaption[current].SelectConfig(currentCaption[next]);
					currentCaption.RemoveAt(next);
				}
				else
				{
					current++;
					next = current + 1;
				}
			}
		}

		/// <summary>
		/// Scans from the end, passing each text block's whitespace set to SortContext. The scan
		/// stops at the first text block whose Text is still non-empty. Empty ones are removed
		/// except at index 0, and non-text blocks are passed over.
		/// </summary>
		internal virtual void EnableConfig()
		{
			for (int i = currentCaption.Count - 1; i >= 0; i--)
			{
				PdfFormattedTextBlock textBlock = currentCaption[i] as PdfFormattedTextBlock;
				if (textBlock != null)
				{
					textBlock.SortContext(new char[] { ' ', '\r', '\n', '\t' });
					if (textBlock.Text != "")
					{
						break;
					}
					if (i > 0)
					{
						currentCaption.RemoveAt(i);
					}
				}
			}
		}

		internal virtual ResourceResolver UnregisterMenu()
		{
			return new ResourceResolver();
		}
	}
}
