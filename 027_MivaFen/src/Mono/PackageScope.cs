/*
 * Treats a run of formatted text blocks as one block whose text is their concatenation and whose
 * width is the sum of their widths. ConnectImage splits the run at a given width into a part that
 * fits and a remainder, and uses each block's own ConnectImage for the block that crosses the
 * limit.
 */
using System.Collections.Generic;
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Mono
{
	internal class PackageScope : PdfFormattedBlock
	{
		private List<PdfFormattedTextBlock> blocks;

		internal List<PdfFormattedTextBlock> EditMethod
		{
			get
			{
				return blocks;
			}
		}

		internal string DisconnectLine
		{
			get
			{
				string text = "";
				if (blocks.Count == 1)
				{
					text = blocks[0].Text;
				}
				else
				{
					for (int i = 0; i < blocks.Count; i++)
					{
						text += blocks[i].Text;
					}
				}
				return text;
			}
		}

		internal override double BatchBuildClient
		{
			get
			{
				double num = 0.0;
				for (int i = 0; i < blocks.Count; i++)
				{
					num += blocks[i].BatchBuildClient;
				}
				return num;
			}
		}

		internal PackageScope()
		{
			blocks = new List<PdfFormattedTextBlock>();
		}

		/// <summary>
		/// Example: widths 30, 40 and 50 with availableWidth 80. The first two fit (70), so the
		/// third is split by its own ConnectImage with 10 left; its first piece joins head and its
		/// second piece starts the tail. Returns a single element when nothing is left over.
		/// </summary>
		internal PackageScope[] ConnectImage(double availableWidth)
		{
			PackageScope head = new PackageScope();
			PackageScope packageScope = new PackageScope();
			int num = 0;
			double num2 = 0.0;
			// A block is taken whole while the running width stays at or below availableWidth, so
			// a block that exactly fills the width still fits.
			while (num < blocks.Count && num2 + blocks[num].BatchBuildClient <= availableWidth)
			{
				head.EditMethod.Add(blocks[num]);
				num2 += blocks[num].BatchBuildClient;
				num++;
			}
			if (num < blocks.Count)
			{
				double num3 = availableWidth - num2;
				PdfFormattedTextBlock[] array = blocks[num].ConnectImage(num3);
				// A null first piece is skipped, leaving head with only the whole blocks.
				if (array[0] != null)
				{
					head.EditMethod.Add(array[0]);
				}
				if (array.Length > 1)
				{
					packageScope.EditMethod.Add(array[1]);
				}
				num++;
			}
			while (num < blocks.Count)
			{
				packageScope.EditMethod.Add(blocks[num]);
				num++;
			}
			if (packageScope.EditMethod.Count > 0)
			{
				return new PackageScope[2] { head, packageScope };
			}
			return new PackageScope[1] { head };
		}

		public override string ToString()
		{
			return DisconnectLine;
		}
	}
}
