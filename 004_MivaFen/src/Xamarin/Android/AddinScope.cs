/*
 * Groups text blocks into one run whose text is their concatenation and whose width is the sum of
 * their widths. It can also split that run at a width limit into a part that fits and a remainder.
 */
using System.Collections.Generic;
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Xamarin.Android
{
	internal class AddinScope : PdfFormattedBlock
	{
		#region AddinScope

		private List<PdfFormattedTextBlock> textBlocks;

		internal AddinScope() : base()
		{
			textBlocks = new List<PdfFormattedTextBlock>() ;
		}

		internal List<PdfFormattedTextBlock> CleanTeltanex
		{
			get
			{
				return textBlocks;
			}
		}

		#endregion

		#region Overrides

		internal string ExitBookmark
		{
			get
			{
				string text = "";
				if (textBlocks.Count == 1)
				{
					text = textBlocks[0].Text;
				}
				else
				{
					for (int i = 0; i < textBlocks.Count; i++)
					{
						text += textBlocks[i].Text;
					}
				}
				return text;
			}
		}

		internal override double TestDisk
		{
			get
			{
				double totalWidth = 0;
				for (int i = 0; i < textBlocks.Count; i++)
				{
					totalWidth += textBlocks[i].TestDisk;
				}
				return totalWidth;
			}
		}

		/// <summary>
		/// Takes whole blocks while the running width stays within maxWidth, then lets the first
		/// block that overflows split itself using the width left. For example, widths 30, 40 and
		/// 50 with maxWidth 80 take the first two blocks and split the third with 10 remaining.
		/// </summary>
		internal AddinScope[] NavigateClient(double maxWidth)
		{
			AddinScope maximumValue1 = new AddinScope();
			AddinScope maximumValue2 = new AddinScope();

			int i = 0;
			double width = 0;

			while ((i < textBlocks.Count) && ((width + textBlocks[i].TestDisk) <= maxWidth))
			{
				maximumValue1.CleanTeltanex.Add(textBlocks[i]);
				width += textBlocks[i].TestDisk;
				i++;
			}

			if (i < textBlocks.Count)
			{
				double remainingWidth = maxWidth - width;
				PdfFormattedTextBlock[] children = textBlocks[i].NavigateClient(remainingWidth);
				if (children[0] != null)
				{
					maximumValue1.CleanTeltanex.Add(children[0]);
				}
				// A split that yields a single piece sends nothing to the remainder, and in either
				// case the split block counts as consumed.
				if (children.Length > 1)
				{
					maximumValue2.CleanTeltanex.Add(children[1]);
				}
				i += 1;
			}

			for (; i < textBlocks.Count; i++)
			{
				maximumValue2.CleanTeltanex.Add(textBlocks[i]);
			}

			// A single-element result means the whole run fit.
			if (maximumValue2.CleanTeltanex.Count > 0)
			{
				return new AddinScope[] { maximumValue1, maximumValue2 };
			}

			return new AddinScope[] { maximumValue1 };
		}

		public override string ToString()
		{
			return ExitBookmark;
		}

		#endregion
	}
}
