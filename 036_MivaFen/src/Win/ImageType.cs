/*
 * Keeps an ordered list of formatted blocks and measures it: the largest of two per-block values,
 * the sum of a third, and a horizontal start offset. Blocks arrive through DisconnectControl.
 * InsertTemplate merges neighbours and ExitStub trims text from the end. SaveSolution reads the
 * stored paragraph and flag through DisconnectIcon and DisposeAddin, and TestProcess makes an
 * empty instance of the same class.
 */
using System;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Descriptors;
using MivaFen.FileStructure;
using MivaFen.Content;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Win
{
    internal class ImageType
    {
		protected PdfFormattedBlockCollection activeMessage;
        protected PdfFormattedTextBlock currentMessage;
        protected int activeColor;

        private bool nextReason;
		private bool activeLock;
		private bool caption;
		private PdfFormattedParagraph colorAvailable;

		private double @lock;
		private double parentReason;
        #region Methods

        internal ImageType()
        {
			activeMessage = new PdfFormattedBlockCollection();
            // The -1 index and null block mean nothing is recorded yet; QueueTable overwrites both
            // as it adds text blocks.
            activeColor = -1;
            currentMessage = null;
        }

		internal PdfFormattedBlockCollection ProcessTeltanex
		{
			get
			{
				return activeMessage;
			}
		}

		/// <summary>
		/// Starts from 0, so an empty list gives 0 and negative values never lower the result;
		/// PrintOutline does the same over ViewFunction.
		/// </summary>
		internal double UpdateBitmap
		{
			get
			{
				double width = 0;
				int i = 0;
				while (i < activeMessage.Count)
				{
					width = Math.Max(width, this.activeMessage[i].ExitStub);
					i++;
				}

				return width;
			}
		}

		internal double PrintOutline
		{
			get
			{
				double height = 0;
				int i = 0;
				while (i < activeMessage.Count)
				{
					height = Math.Max(height, this.activeMessage[i].ViewFunction);
					i++;
				}

				return height;
			}
		}

		/// <summary>
		/// Sums rather than takes the maximum; SaveSolution uses this total as the content extent
		/// for alignment.
		/// </summary>
		internal double DisableEditor
		{
			get
			{
				double width = 0;
				int i = 0;
				while (i < activeMessage.Count)
				{
					width += this.activeMessage[i].ProcessTeltanex;
					i++;
				}

				return width;
			}
		}

		internal bool PrintToolbar
		{
			get
			{
				return nextReason;
			}
			set
			{
				nextReason = value;
			}
		}

		internal bool DisposeAddin
		{
			get
			{
				return activeLock;
			}
			set
			{
				activeLock = value;
			}
		}

        internal bool ResolveSelection
        {
            get
            {
                return caption;
            }
            set
            {
                caption = value;
            }
        }

        internal PdfFormattedParagraph DisconnectIcon
		{
			get
			{
				return colorAvailable;
			}
			set
			{
				colorAvailable = value;
			}
		}


		internal double ListMethod
		{
			get
			{
				return @lock;
			}
			set
			{
				@lock = value;
			}
		}

		internal double AttachForm
		{
			get
			{
				return parentReason;
			}
			set
			{
				parentReason = value;
			}
		}

		internal virtual PdfFormattedBlockCollection ViewFunction()
		{
            return activeMessage;
		}

		/// <summary>
		/// DisconnectIcon must be set. Bullet width counts only when DisposeAddin is false.
		/// Example: nextReason 200, indents 10 and 10, no bullet, DisposeAddin true,
		/// FirstLineIndent 5, centered, content 100: width 180, x = 15 + (180 - 100) / 2 = 55.
		/// </summary>
		internal static double SaveSolution(ImageType activeMessage, double nextReason)
		{
			double bullet = activeMessage.DisconnectIcon.Bullet != null && !activeMessage.DisposeAddin? activeMessage.DisconnectIcon.Bullet.ProcessTeltanex : 0;

			double width = nextReason - activeMessage.DisconnectIcon.LeftIndentation - activeMessage.DisconnectIcon.RightIndentation - bullet;
			double x = activeMessage.DisconnectIcon.LeftIndentation + bullet;

			// With DisposeAddin set, only a non-negative FirstLineIndent shifts x; without it,
			// only a negative one does, by its magnitude (-8 adds 8).
			if (activeMessage.DisposeAddin)
			{
				if (activeMessage.DisconnectIcon.FirstLineIndent >= 0)
				{
					x += activeMessage.DisconnectIcon.FirstLineIndent;
				}
			}

			if (!activeMessage.DisposeAddin)
			{
				if (activeMessage.DisconnectIcon.FirstLineIndent < 0)
				{
					x -= activeMessage.DisconnectIcon.FirstLineIndent;
				}
			}

			if (activeMessage.DisconnectIcon.HorizontalAlign == PdfStringHorizontalAlign.Center)
			{
				x += (width - activeMessage.DisableEditor) / 2;
			}
			else if (activeMessage.DisconnectIcon.HorizontalAlign == PdfStringHorizontalAlign.Right)
			{
				x = x + width - activeMessage.DisableEditor;
			}

			return x;
		}

		internal virtual void DisconnectControl(PdfFormattedBlock activeMessage)
		{
			this.activeMessage.Add(activeMessage);               
		}

        /// <summary>
        /// When DisableEditor accepts the next block, PrintToolbar folds it in and it is removed,
        /// so i stays and meets its new neighbour; lists of zero or one block are untouched.
        /// </summary>
        internal void InsertTemplate()
        {
            int i = 0;
            int j = i + 1;
            while (j < activeMessage.Count)
            {
                if (this.activeMessage[i].DisableEditor(this.activeMessage[j]))
                {
                    this.activeMessage[i].PrintToolbar(this.activeMessage[j]);
                    activeMessage.RemoveAt(j);
                }
                else
                {
                    i++;
                    j = i + 1;
                }
            }
        }

		/// <summary>
		/// Scans backwards and stops at the first text block whose Text is non-empty after
		/// DeleteDeployment; emptied blocks after it are removed, index 0 is always kept, and
		/// non-text blocks are skipped.
		/// </summary>
		internal virtual void ExitStub()
		{
			for (int i = activeMessage.Count - 1; i >= 0; i--)
			{
				PdfFormattedTextBlock testItem = activeMessage[i] as PdfFormattedTextBlock;
				if (testItem != null)
				{
					testItem.DeleteDeployment(new char[]{' ', '\r', '\n', '\t'});
					if (testItem.Text != "")
					{
						break;
					}
					if (i > 0)
					{
						activeMessage.RemoveAt(i);
					}
				}
			}
		}

		/// <summary>
		/// Subclasses override this so callers get an empty instance of their own class.
		/// </summary>
		internal virtual ImageType TestProcess()
		{
			return new ImageType();
		}

		#endregion
	}
}
