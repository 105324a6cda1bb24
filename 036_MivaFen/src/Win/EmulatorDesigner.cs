/*
 * Combines a run of text blocks into one formatted block whose text is their concatenation and
 * whose width is the sum of their widths. ShowDevice splits the run at a given width: whole pieces
 * go to the first part while they fit, the first piece that overflows is asked to split itself,
 * and the rest go to the second part.
 */
using System.Collections.Generic;
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Win
{
	internal class EmulatorDesigner : PdfFormattedBlock
	{
		private List<PdfFormattedTextBlock> pathPosition;


		internal EmulatorDesigner()
		{
			pathPosition = new List<PdfFormattedTextBlock>();
		}


		internal List<PdfFormattedTextBlock> DeleteDrive
		{
			get
			{
				return this.pathPosition;
			}
		}


		internal string CleanBuilder
		{
			get
			{
				string text = "";
				if (this.pathPosition.Count == 1)
				{
					text = this.pathPosition[0].Text;
				}
				else
				{
					for (int i = 0; i < this.pathPosition.Count; i++)
					{
						text += this.pathPosition[i].Text;
					}
				}
				return text;
			}
		}


		internal override double JoinActivity
		{
			get
			{
				double width = 0;
				for (int i = 0; i < this.pathPosition.Count; i++)
				{
					width += this.pathPosition[i].JoinActivity;
				}
				return width;
			}
		}


		/// <summary>
		/// Returns one part when nothing is left for the second, else two. Example: pieces 30, 40
		/// and 50 wide with limit 100 put 30 and 40 (total 70) in the first part, and the 50 piece
		/// is split with 30 remaining; its head joins the first part and its tail starts the
		/// second.
		/// </summary>
		internal EmulatorDesigner[] ShowDevice(double versionAvailable)
		{
			EmulatorDesigner firstPart = new EmulatorDesigner();
			EmulatorDesigner secondPart = new EmulatorDesigner();

			int index = 0;
			double width = 0;

			while (index < this.pathPosition.Count && width + this.pathPosition[index].JoinActivity <= versionAvailable)
			{
				firstPart.DeleteDrive.Add(this.pathPosition[index]);
				width += this.pathPosition[index].JoinActivity;
				index++;
			}

			if (index < this.pathPosition.Count)
			{
				double remainingWidth = versionAvailable - width;
				PdfFormattedTextBlock[] parts = this.pathPosition[index].ShowDevice(remainingWidth);
				// A null head means no part of the overflowing piece fits, so the first part gets
				// nothing from it.
				if (parts[0] != null)
				{
					firstPart.DeleteDrive.Add(parts[0]);
				}

				if (parts.Length > 1)
				{
					secondPart.DeleteDrive.Add(parts[1]);
				}

				index++;
			}

			while (index < this.pathPosition.Count)
			{
				secondPart.DeleteDrive.Add(this.pathPosition[index]);
				index++;
			}

			if (secondPart.DeleteDrive.Count > 0)
			{
				return new EmulatorDesigner[] { firstPart, secondPart };
			}
			else
			{
				return new EmulatorDesigner[] { firstPart };
			}
		}
        
        public override string ToString()
        {
            return CleanBuilder;
        } 
    }
}
