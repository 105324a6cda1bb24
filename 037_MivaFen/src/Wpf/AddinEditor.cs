/*
 * Collects the formatted blocks of a PdfFormattedParagraph and derives measurements from them: two
 * maxima and one sum over properties of the blocks. ReplaceBuilder combines that sum with the
 * paragraph's indentation, bullet and alignment to find the horizontal offset at which the blocks
 * start. FormatQueue merges neighbouring blocks that accept each other, and OpenAddin works
 * backwards through the trailing text blocks, removing those left empty. Both methods edit the
 * collection in place, so measurements read after either call reflect the edited list.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Wpf
{
	internal class AddinEditor
	{
		internal AddinEditor()
		{
			// The collection starts empty, so both maxima and the sum are 0.0 until blocks are
			// added.
			this.userDataAvailable = new PdfFormattedBlockCollection();
			this.firstVersion = -1;
			this.urlMap = null;
		}

		internal PdfFormattedBlockCollection UncheckStore
		{
			get
			{
				return this.userDataAvailable;
			}
		}

		internal double ReplaceForm
		{
			get
			{
				// Starting from 0.0 means the result is never negative, even when every block
				// reports a negative value; InsertForm below follows the same rule.
				double maximum = 0.0;
				for (int i = 0; i < this.userDataAvailable.Count; i++)
				{
					maximum = Math.Max(maximum, this.userDataAvailable[i].EnableMethod);
				}
				return maximum;
			}
		}

		internal double InsertForm
		{
			get
			{
				double maximum = 0.0;
				for (int i = 0; i < this.userDataAvailable.Count; i++)
				{
					maximum = Math.Max(maximum, this.userDataAvailable[i].UncheckStore);
				}
				return maximum;
			}
		}

        internal double DisposePane
        {
			get
			{
                // ReplaceBuilder subtracts this total from the available width when it centres or
                // right-aligns the blocks.
                double total = 0.0;
                for (int i = 0; i < this.userDataAvailable.Count; i++)
                {
                    total += this.userDataAvailable[i].ReplaceForm;
                }
                return total;
			}
		}

		internal bool SortEditor
		{
			get
			{
				return this.userDataInitialized;
			}
			set
			{
				this.userDataInitialized = value;
			}
		}

		internal bool PrintPage
		{
			get
			{
				return this.valuesAvailable;
			}
			set
			{
				this.valuesAvailable = value;
			}
		}

		internal bool UncheckDatabase
		{
			get
			{
				return this.colorHandle;
			}
			set
			{
				this.colorHandle = value;
			}
		}

		internal PdfFormattedParagraph TestContext
		{
			get
			{
				return this.timerDisposed;
			}
			set
			{
				this.timerDisposed = value;
			}
		}

		internal double PrintToolbar
		{
			get
			{
				return this.activePath;
			}
			set
			{
				this.activePath = value;
			}
		}

		internal double SortAction
		{
			get
			{
				return this.rootHandler;
			}
			set
			{
				this.rootHandler = value;
			}
		}

        /// <summary>
        /// Returns the same collection object that UncheckStore exposes, so a caller that changes
        /// it also changes this editor's blocks.
        /// </summary>
        internal virtual PdfFormattedBlockCollection ProcessBuilder()
        {
            return this.userDataAvailable;
        }

        /// <summary>
        /// Starts from the left indentation plus the bullet width, where the bullet counts only
        /// when PrintPage is false. It then adjusts by FirstLineIndent and shifts for alignment
        /// within the width left after both indentations and the bullet. Example: width 500, left
        /// 20, right 10, bullet 15, PrintPage false, FirstLineIndent -15, Center, blocks summing
        /// 300. That gives available 455 and offset 35, then 35 + 15 = 50, then 50 + (455 - 300) /
        /// 2 = 127.5.
        /// </summary>
        internal static double ReplaceBuilder(AddinEditor userDataAvailable, double userDataInitialized)
		{
			double bulletWidth = (userDataAvailable.TestContext.Bullet != null && !userDataAvailable.PrintPage) ? userDataAvailable.TestContext.Bullet.ReplaceForm : 0.0;
			double availableWidth = userDataInitialized - userDataAvailable.TestContext.LeftIndentation - userDataAvailable.TestContext.RightIndentation - bulletWidth;
			double offset = userDataAvailable.TestContext.LeftIndentation + bulletWidth;
			// A non-negative FirstLineIndent applies only when PrintPage is true. A negative one
			// applies only when PrintPage is false, and subtracting it moves the offset right by
			// its magnitude.
			if (userDataAvailable.PrintPage && userDataAvailable.TestContext.FirstLineIndent >= 0.0)
			{
				offset += userDataAvailable.TestContext.FirstLineIndent;
			}
			if (!userDataAvailable.PrintPage && userDataAvailable.TestContext.FirstLineIndent < 0.0)
			{
				offset -= userDataAvailable.TestContext.FirstLineIndent;
			}
			// Any other alignment keeps the indented offset. When the blocks are wider than
			// availableWidth, the centre or right shift is negative.
			if (userDataAvailable.TestContext.HorizontalAlign == PdfStringHorizontalAlign.Center)
			{
				offset += (availableWidth - userDataAvailable.DisposePane) / 2.0;
			}
			else if (userDataAvailable.TestContext.HorizontalAlign == PdfStringHorizontalAlign.Right)
			{
				offset = offset + availableWidth - userDataAvailable.DisposePane;
			}
			return offset;
		}

        internal virtual void JoinReference(PdfFormattedBlock userDataAvailable)
        {
            this.userDataAvailable.Add(userDataAvailable);
        }

        /// <summary>
        /// Block i is always compared with its immediate successor j. When SortEditor accepts j,
        /// PrintPage folds j into i and j is removed, so index j now holds the next neighbour and i
        /// keeps absorbing blocks. When SortEditor refuses, i advances. The loop ends once j passes
        /// the last block, so lists of zero or one block are left untouched.
        /// </summary>
        internal void FormatQueue()
        {
            int i = 0;
            int j = 1;
            while (j < this.userDataAvailable.Count)
            {
                if (this.userDataAvailable[i].SortEditor(this.userDataAvailable[j]))
                {
                    this.userDataAvailable[i].PrintPage(this.userDataAvailable[j]);
                    this.userDataAvailable.RemoveAt(j);
                }
                else
                {
                    i++;
                    j = i + 1;
                }
            }
        }

        /// <summary>
        /// Walks backwards from the last block, passing space, carriage return, line feed and tab
        /// to SortTextFile on each text block. It stops at the first text block whose Text is still
        /// non-empty, and removes text blocks that end up empty. The block at index 0 is kept even
        /// when empty. Non-text blocks are skipped without stopping the walk.
        /// </summary>
        internal virtual void OpenAddin()
        {
            for (int i = this.userDataAvailable.Count - 1; i >= 0; i--)
            {
                PdfFormattedTextBlock pdfFormattedTextBlock = this.userDataAvailable[i] as PdfFormattedTextBlock;
                if (pdfFormattedTextBlock != null)
                {
                    pdfFormattedTextBlock.SortTextFile(new char[]
                    {
                        ' ',
                        '\r',
                        '\n',
                        '\t'
                    });
                    if (pdfFormattedTextBlock.Text != "")
                    {
                        break;
                    }
                    if (i > 0)
                    {
                        this.userDataAvailable.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new editor with an empty block list and default settings; nothing is copied
        /// from this instance.
        /// </summary>
        internal virtual AddinEditor EnableMethod()
		{
			return new AddinEditor();
		}

		/// <summary>
		/// This is the block list behind every measurement, merge and trim here; within this class
		/// it is assigned only in the constructor.
		/// </summary>
		protected PdfFormattedBlockCollection userDataAvailable;

		private bool userDataInitialized;

		private bool valuesAvailable;

		private bool colorHandle;

		private PdfFormattedParagraph timerDisposed;

		private double activePath;

		private double rootHandler;

		protected PdfFormattedTextBlock urlMap;

		protected int firstVersion;
	}
}
