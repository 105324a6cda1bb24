/*
 * Holds one laid-out line as an ordered list of formatted blocks, plus flags and the paragraph it
 * belongs to. UpdatePlugin appends blocks, LoadTeltanex merges neighbours and ProcessWindow tidies
 * the tail. The aggregate getters recompute on every call, and ReplaceBookmark uses them to place
 * the line.
 */
using System;

namespace MivaFen.Xamarin.Android
{
	internal class ActivityOptions
	{
		/// <summary>
		/// The line's blocks in order. OrderComponent and LoadSelection return this same instance,
		/// so callers change it directly.
		/// </summary>
		protected MivaFen.Graphics.FormattedContent.PdfFormattedBlockCollection lockHeader;

		private bool orderContext;
		private bool joinConfig;
		private bool testResource;

		private MivaFen.Graphics.FormattedContent.PdfFormattedParagraph navigateLine;

		private double showOutline;
		private double extractResource;

		protected MivaFen.Graphics.FormattedContent.PdfFormattedTextBlock wrapperCount;
		protected int valuesMap;

		internal ActivityOptions()
		{
			this.lockHeader = new MivaFen.Graphics.FormattedContent.PdfFormattedBlockCollection();
			this.valuesMap = -1;
			this.wrapperCount = null;
		}

		internal MivaFen.Graphics.FormattedContent.PdfFormattedBlockCollection OrderComponent
		{
			get
			{
				return this.lockHeader;
			}
		}

		internal double RebuildCondition
		{
			get
			{
				double max = 0;

				// Starts at 0, so an empty line or all-negative values give 0.
				for (int i = 0; i < this.lockHeader.Count; i++)
				{
					max = Math.Max(max, this.lockHeader[i].ProcessWindow);
				}

				return max;
			}
		}

		internal double UncheckDevice
		{
			get
			{
				double max = 0;
				for (int i = 0; i < this.lockHeader.Count; i++)
				{
					max = Math.Max(max, this.lockHeader[i].CopyConnection);
				}
				return max;
			}
		}

		internal double SearchPane
		{
			get
			{
				// Summed block widths. ReplaceBookmark uses this as the content width for centre
				// and right alignment.
				double sum = 0;
				for (int i = 0; i < this.lockHeader.Count; i++)
				{
					sum += this.lockHeader[i].OrderComponent;
				}
				return sum;
			}
		}

		internal bool OrderContext
		{
			get
			{
				return this.orderContext;
			}

			set
			{
				this.orderContext = value;
			}
		}

		internal bool JoinConfig
		{
			get
			{
				return this.joinConfig;
			}

			set
			{
				this.joinConfig = value;
			}
		}

		internal bool TestResource
		{
			get
			{
				return this.testResource;
			}

			set
			{
				this.testResource = value;
			}
		}

		internal MivaFen.Graphics.FormattedContent.PdfFormattedParagraph NavigateLine
		{
			get
			{
				return this.navigateLine;
			}

			set
			{
				this.navigateLine = value;
			}
		}

		internal double ShowOutline
		{
			get
			{
				return this.showOutline;
			}

			set
			{
				this.showOutline = value;
			}
		}

		internal double ExtractResource
		{
			get
			{
				return this.extractResource;
			}

			set
			{
				this.extractResource = value;
			}
		}

		internal virtual MivaFen.Graphics.FormattedContent.PdfFormattedBlockCollection LoadSelection()
		{
			return this.lockHeader;
		}

		internal static double ReplaceBookmark(ActivityOptions line, double availableWidth)
		{
			// Needs NavigateLine set. Example: width 500, indents 20 and 10, bullet 15, JoinConfig
			// false, FirstLineIndent -10, centred, content 300. That gives workWidth 455 and x 35,
			// then 45, then 45 + 77.5 = 122.5.
			double bulletWidth;

			// JoinConfig lines reserve no bullet width, even when the paragraph has a bullet.
			if (line.NavigateLine.Bullet == null || line.JoinConfig)
			{
				bulletWidth = 0;
			}
			else
			{
				bulletWidth = line.NavigateLine.Bullet.OrderComponent;
			}

			double lastLineWidth = bulletWidth;
			double workWidth = availableWidth - line.NavigateLine.LeftIndentation - line.NavigateLine.RightIndentation - lastLineWidth;
			double xPosition = line.NavigateLine.LeftIndentation + lastLineWidth;

			// JoinConfig lines add a non-negative first-line indent. Other lines move right by the
			// size of a negative one.
			if (line.JoinConfig)
			{
				if (line.NavigateLine.FirstLineIndent >= 0)
				{
					xPosition += line.NavigateLine.FirstLineIndent;
				}
			}

			if (!line.JoinConfig)
			{
				if (line.NavigateLine.FirstLineIndent < 0)
				{
					xPosition -= line.NavigateLine.FirstLineIndent;
				}
			}

			if (line.NavigateLine.HorizontalAlign == MivaFen.Graphics.PdfStringHorizontalAlign.Center)
			{
				xPosition += (workWidth - line.SearchPane) / 2;
			}
			else if (line.NavigateLine.HorizontalAlign == MivaFen.Graphics.PdfStringHorizontalAlign.Right)
			{
				xPosition = xPosition + workWidth - line.SearchPane;
			}

			return xPosition;
		}

		internal virtual void UpdatePlugin(MivaFen.Graphics.FormattedContent.PdfFormattedBlock block)
		{
			this.lockHeader.Add(block);
		}

		internal void LoadTeltanex()
		{
			int prev = 0;
			int curr = 1;

			// After a merge, curr stays put because RemoveAt shifts the next block into its slot.
			// With A, B, C where A accepts B, B is folded into A and removed, and then A is tested
			// against C.
			while (curr < this.lockHeader.Count)
			{
				if (this.lockHeader[prev].SearchPane(this.lockHeader[curr]))
				{
					this.lockHeader[prev].OrderContext(this.lockHeader[curr]);
					this.lockHeader.RemoveAt(curr);
				}
				else
				{
					prev++;
					curr = prev + 1;
				}
			}
		}

		internal virtual void ProcessWindow()
		{
			// Walks backward and stops at the first text block that is non-empty after
			// ResolveMethod. Non-text blocks are skipped. Index 0 is never removed, so a non-empty
			// line keeps at least one block.
			for (int i = this.lockHeader.Count - 1; i >= 0; i--)
			{
				MivaFen.Graphics.FormattedContent.PdfFormattedTextBlock tb = this.lockHeader[i] as MivaFen.Graphics.FormattedContent.PdfFormattedTextBlock;

				if (tb != null)
				{
					tb.ResolveMethod(new char[] { ' ', '\r', '\n', '\t' });

					if (tb.Text == "")
					{
						if (i > 0)
						{
							this.lockHeader.RemoveAt(i);
						}
					}
					else
					{
						break;
					}
				}
			}
		}

		/// <summary>
		/// Returns a new, empty instance. None of this line's blocks, flags or paragraph carry
		/// over.
		/// </summary>
		internal virtual ActivityOptions CopyConnection()
		{
			return new ActivityOptions();
		}
	}
}
