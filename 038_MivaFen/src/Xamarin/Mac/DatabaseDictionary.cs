/*
 * Groups an ordered list of text blocks into one line fragment, whose text is their concatenation
 * and whose width is the sum of their widths. NavigateConnection splits the group at a width and
 * hands the block straddling the limit to PdfFormattedTextBlock.NavigateConnection.
 */
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Actions;
using MivaFen.Graphics.FormattedContent;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Mac
{
	/// <summary>
	/// This class is helper class. It is used by the logic to split block text into chunks.
	/// </summary>
	internal class DatabaseDictionary : PdfFormattedBlock
	{
		private List<PdfFormattedTextBlock> variableCount;

		internal DatabaseDictionary()
		{
			variableCount = new List<PdfFormattedTextBlock>();
		}

		internal List<PdfFormattedTextBlock> ToggleXmlFile
		{
			get
			{
				return variableCount;
			}
		}

		internal string RegisterCondition
		{
			get
			{
				var text = "";
				if (variableCount.Count == 1)
				{
					text = variableCount[0].Text;
				}
				else
				{
					for (var i = 0; i < variableCount.Count; i++)
					{
						text += variableCount[i].Text;
					}
				}

				return text;
			}
		}

		internal override double PrintActivity
		{
			get
			{
				var width = 0d;

				for (var i = 0; i < variableCount.Count; i++)
				{
					width += variableCount[i].PrintActivity;
				}

				return width;
			}
		}

		/// <summary>
		/// Example: block widths 4, 5 and 6 with val 7 put the first block in ls1. The second is
		/// split with the remaining 3; its head goes to ls1 and its rest to ls2, and the third
		/// block follows it. A null head is left out, and a one-element split result stays wholly
		/// in ls1.
		/// </summary>
		internal DatabaseDictionary[] NavigateConnection(double val)
		{
			var ls1 = new DatabaseDictionary();
			var ls2 = new DatabaseDictionary();

			var i = 0;
			var widthLS = .0;

			while (i < variableCount.Count && widthLS + variableCount[i].PrintActivity <= val)
			{
				ls1.ToggleXmlFile.Add(variableCount[i]);
				widthLS += variableCount[i].PrintActivity;
				++i;
			}

			if (i < variableCount.Count)
			{
				var remainingWidth = val - widthLS;

				var textBlocks = variableCount[i].NavigateConnection(remainingWidth);
				if (textBlocks[0] != null)
				{
					ls1.ToggleXmlFile.Add(textBlocks[0]);
				}

				if (textBlocks.Length > 1)
				{
					ls2.ToggleXmlFile.Add(textBlocks[1]);
				}

				++i;
			}

			while (i < variableCount.Count)
			{
				ls2.ToggleXmlFile.Add(variableCount[i]);
				++i;
			}

			// A single-element result means nothing was left past the width.
			return ls2.ToggleXmlFile.Count > 0 ? new[] { ls1, ls2 } : new[] { ls1 };
		}

		public override string ToString()
		{
			return RegisterCondition;
		}
	}
}
