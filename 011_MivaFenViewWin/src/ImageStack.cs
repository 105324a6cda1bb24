/*
 * A tree view node that holds a PDF outline item and shows its title; a null item gives an empty
 * label.
 */
using MivaFen;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
	internal class ImageStack : TreeNode
	{
		private readonly PdfVisualOutlineItem outlineItem;

		internal ImageStack(PdfVisualOutlineItem outlineItem)
		{
			this.outlineItem = outlineItem;
			this.Text = outlineItem != null ? outlineItem.Title : string.Empty;
		}

		internal PdfVisualOutlineItem JoinLine
		{
			get
			{
				return outlineItem;
			}
		}
	}
}
