/*
 * A formatted block made of an ordered list of text blocks. Its width is the sum of their widths
 * and its text is their joined text. NavigateLine splits it at a width limit into a part that fits
 * and a remainder.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;
using System.Collections.Generic;

namespace MivaFen.Xamarin.Android
{
	internal class ComponentSerializer : PdfFormattedBlock
	{
		private List<PdfFormattedTextBlock> textBlocks;

		internal ComponentSerializer()
		{
			this.textBlocks = new List<PdfFormattedTextBlock>();
		}

		internal List<PdfFormattedTextBlock> ExtractTeltanex
		{
			get
			{
				return this.textBlocks;
			}
		}

		internal string ClearServer
		{
			get
			{
				string text = "";

				if (this.textBlocks.Count == 1)
				{
					text = this.textBlocks[0].Text;
				}
				else
				{
					for (int i = 0; i < this.textBlocks.Count; i++)
					{
						text += this.textBlocks[i].Text;
					}
				}

				return text;
			}
		}

		internal override double OrderComponent
		{
			get
			{
				double width = 0;
				for (int i = 0; i < this.textBlocks.Count; i++)
				{
					width += this.textBlocks[i].OrderComponent;
				}

				return width;
			}
		}

		internal ComponentSerializer[] NavigateLine(double maxWidth)
		{
			ComponentSerializer first = new ComponentSerializer();
			ComponentSerializer second = new ComponentSerializer();

			int i = 0;
			double w = 0;

			// Takes whole blocks while the running width stays within maxWidth. With widths 40, 30
			// and 50 and a limit of 100, it keeps 40 and 30, then splits the third block with 30
			// left.
			while (i < this.textBlocks.Count && w + this.textBlocks[i].OrderComponent <= maxWidth)
			{
				first.ExtractTeltanex.Add(this.textBlocks[i]);
				w += this.textBlocks[i].OrderComponent;
				i++;
			}

			if (i < this.textBlocks.Count)
			{
				double rw = maxWidth - w;
				PdfFormattedTextBlock[] tb = this.textBlocks[i].NavigateLine(rw);

				// The fitting piece may be null and the remainder may be absent. A one-element
				// result means nothing spilled over.
				if (tb[0] != null)
				{
					first.ExtractTeltanex.Add(tb[0]);
				}

				if (tb.Length > 1)
				{
					second.ExtractTeltanex.Add(tb[1]);
				}

				i++;
			}

			while (i < this.textBlocks.Count)
			{
				second.ExtractTeltanex.Add(this.textBlocks[i]);
				i++;
			}

			if (second.ExtractTeltanex.Count > 0)
			{
				return new ComponentSerializer[] { first, second };
			}

			return new ComponentSerializer[] { first };
		}

		public override string ToString()
		{
			return this.ClearServer;
		}
	}
}
