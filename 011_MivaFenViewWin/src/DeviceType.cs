/*
 * Tree node wrapping one outline item: it shows the item's title, or empty text for null, and
 * returns the item through ConnectActivity.
 */
using System.Windows.Forms;

namespace MivaFen.View.Win
{
	internal class DeviceType : TreeNode
	{
		private PdfVisualOutlineItem _visualItem;

		internal DeviceType(PdfVisualOutlineItem visualItem)
		{
			_visualItem = visualItem;
			this.Text = (visualItem != null) ? (visualItem.Title) : (string.Empty);
		}

		internal PdfVisualOutlineItem ConnectActivity
		{
			get
			{
				return _visualItem;
			}
		}
	}
}
