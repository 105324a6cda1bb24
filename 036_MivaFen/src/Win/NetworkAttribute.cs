/*
 * Keeps an ordered collection of formatted blocks, with the paragraph set through ShowDevice,
 * three flags and two numbers. It measures the collection as the largest TestEmulator and
 * ClearEditor values among the blocks and as their summed width. DeployTeltanex combines that
 * width with the paragraph's indents, bullet and alignment to find the left offset of the blocks.
 * SaveMenu merges neighbouring blocks and TestEmulator cleans blocks from the end; both change the
 * collection in place, so the measures match only what is left after they run.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Win
{
	internal class NetworkAttribute
	{
		protected PdfFormattedBlockCollection versionAvailable;
		private bool generator;
        private bool parentCaption;
        private bool handlerEnabled;
        private PdfFormattedParagraph urlInitialized;
		private double colorDisposed;
		private double dataInitialized;
		protected PdfFormattedTextBlock firstAddress;
		protected int urlPosition;

        internal NetworkAttribute()
        {
            versionAvailable = new PdfFormattedBlockCollection();
            this.urlPosition = -1;
            this.firstAddress = null;
        }


        internal PdfFormattedBlockCollection JoinActivity
        {
            get
            {
                return versionAvailable;
            }
        }


		internal double BuildTextFile
		{
			get
			{
				// Starts at 0, so an empty collection, or one whose values are all negative,
				// yields 0; JoinSelection below works the same way.
				double max = 0;
				for (int i = 0; i < this.versionAvailable.Count; i++)
				{
					max = Math.Max(max, this.versionAvailable[i].TestEmulator);
				}
				return max;
			}
		}


		internal double JoinSelection
		{
			get
			{
				double max = 0;
				for (int i = 0; i < this.versionAvailable.Count; i++)
				{
					max = Math.Max(max, this.versionAvailable[i].ClearEditor);
				}
				return max;
			}
		}


		internal double OrderView
		{
			get
			{
				double width = 0;
				for (int i = 0; i < this.versionAvailable.Count; i++)
				{
					width += this.versionAvailable[i].JoinActivity;
				}

				return width;
			}
		}


		internal bool QuoteNode
		{
			get
			{
				return this.generator;
			}
			set
			{
				this.generator = value;
			}
		}


		internal bool NavigateAspect
		{
			get
			{
				return this.parentCaption;
			}
            set
            {
                this.parentCaption = value;
            }
        }


        internal bool OrderImage
        {
            get
            {
                return this.handlerEnabled;
            }
            set
            {
                this.handlerEnabled = value;
            }
        }


        internal PdfFormattedParagraph ShowDevice
        {
            get
            {
                return this.urlInitialized;
            }
            set
            {
                this.urlInitialized = value;
            }
        }


		internal double ViewView
		{
			get
			{
				return this.colorDisposed;
			}

			set
			{
				this.colorDisposed = value;
			}
		}


		internal double DisconnectOutline
		{
			get
			{
				return this.dataInitialized;
			}
			set
			{
				this.dataInitialized = value;
			}
		}


		internal virtual PdfFormattedBlockCollection ClearEditor()
		{
			return this.versionAvailable;
		}


		internal static double DeployTeltanex(NetworkAttribute versionAvailable, double generator)
		{
            double bulletWidth = 0;
            // Requires ShowDevice to be set. The bullet width counts only when NavigateAspect is
            // false; when it is true the bullet is ignored.
            if (versionAvailable.ShowDevice.Bullet != null && !versionAvailable.NavigateAspect)
            {
                bulletWidth = versionAvailable.ShowDevice.Bullet.JoinActivity;
            }
            
			double availableWidth = generator - versionAvailable.ShowDevice.LeftIndentation - versionAvailable.ShowDevice.RightIndentation - bulletWidth;
			double left = versionAvailable.ShowDevice.LeftIndentation + bulletWidth;

			// True adds a non-negative FirstLineIndent; false subtracts a negative one, moving the
			// start right by its size. Example: width 500, indents 20 and 10, bullet 15, flag
			// false, indent -15, centred blocks 200 wide: available 455, left 35 then 50, plus
			// (455-200)/2 gives 177.5.
			if (versionAvailable.NavigateAspect == true)
			{
				if (versionAvailable.ShowDevice.FirstLineIndent >= 0)
				{
					left += versionAvailable.ShowDevice.FirstLineIndent;
				}
			}

			if (versionAvailable.NavigateAspect == false)
			{
				if (versionAvailable.ShowDevice.FirstLineIndent < 0)
				{
					left -= versionAvailable.ShowDevice.FirstLineIndent;
				}
			}

			if (versionAvailable.ShowDevice.HorizontalAlign == PdfStringHorizontalAlign.Center)
			{
				left += (availableWidth - versionAvailable.OrderView) / 2;
			}
			else if (versionAvailable.ShowDevice.HorizontalAlign == PdfStringHorizontalAlign.Right)
			{
				left = left + availableWidth - versionAvailable.OrderView;
			}

			return left;
		}


		internal virtual void SaveNode(PdfFormattedBlock versionAvailable)
		{
            this.versionAvailable.Add(versionAvailable);
		}


		/// <summary>
		/// Compares each block with its right neighbour; when OrderView reports true the neighbour
		/// is folded in through QuoteNode and removed, and current stays put so the merged block
		/// can take in further neighbours. Example: A, B, C where A accepts B but the result does
		/// not accept C ends as AB, C.
		/// </summary>
		internal void SaveMenu()
		{
			int current = 0;
			int next = 1;
			while (next < this.versionAvailable.Count)
			{
				if (this.versionAvailable[current].OrderView(this.versionAvailable[next]) == true)
				{
					this.versionAvailable[current].QuoteNode(this.versionAvailable[next]);
					this.versionAvailable.RemoveAt(next);
				}
				else
				{
					current++;
					next = current + 1;
				}
			}
		}


		/// <summary>
		/// Walks back from the last block, passing space, carriage return, line feed and tab to
		/// SearchXmlFile on each text block, and stops at the first whose Text is still non-empty.
		/// Text blocks left empty are removed, except the one at index 0, and non-text blocks do
		/// not stop the walk.
		/// </summary>
		internal virtual void TestEmulator()
		{
			for (int i = this.versionAvailable.Count - 1; i >= 0; i--)
			{
				if (this.versionAvailable[i] is PdfFormattedTextBlock)
				{
					PdfFormattedTextBlock textBlock = (PdfFormattedTextBlock)this.versionAvailable[i];
					textBlock.SearchXmlFile(new char[] { ' ', '\r', '\n', '\t' });

					if (textBlock.Text != "")
					{
						break;
					}
					else
					{
						if (i > 0)
						{
                            this.versionAvailable.RemoveAt(i);
                        }
					}
				}
			}
		}


		/// <summary>
		/// Virtual so a derived type can return an instance of its own kind; here it is a new,
		/// empty one.
		/// </summary>
		internal virtual NetworkAttribute DeployAction()
		{
			return new NetworkAttribute();
		}
	}
}
