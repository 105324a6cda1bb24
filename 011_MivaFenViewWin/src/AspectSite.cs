/*
 * Turns a left-button drag into step-by-step offsets for the view. ChangeMenu with the left button
 * records a start point. Each later ClosePartition passes the distance moved since that point to
 * EditOutline and records the cursor again, and ClearTemplate stops the drag. JoinDevice creates
 * this handler for PanAndScan.
 */
namespace MivaFen.View.Win
{
	using System.Drawing;
	using System.Windows.Forms;

	using MivaFen.View.Annotations;

	internal class AspectSite : ProcessAttribute
	{
		private bool zoomPointSelected;

		private Point zoomPoint;

		internal AspectSite(PdfDocumentView pdfDocumentView)
			: base(pdfDocumentView)
		{
			this.zoomPointSelected = false;
		}

		internal override bool RegisterResource(Point cursorLocation, MouseButtons buttons)
		{
			return true;
		}

		internal override void ChangeMenu(RegistryCollection pageInfo, Point cursorLocation, MouseButtons buttons)
		{
			if (buttons == MouseButtons.Left)
			{
				this.zoomPointSelected = true;
				this.zoomPoint = cursorLocation;
			}
		}

		internal override void ClosePartition(RegistryCollection pageInfo, Point cursorLocation, MouseButtons buttons)
		{
			if (this.zoomPointSelected)
			{
				// Offsets are incremental: a recorded point of (100, 50) and a cursor at (110, 45)
				// give EditOutline(10, -5).
				int deltaX = cursorLocation.X - this.zoomPoint.X;
				int deltaY = cursorLocation.Y - this.zoomPoint.Y;
				this.pdfDocumentView.EditOutline(deltaX, deltaY);
				this.zoomPoint = cursorLocation;
			}
		}

		internal override void ClearTemplate(RegistryCollection pageInfo, Point cursorLocation, MouseButtons buttons)
		{
			this.zoomPointSelected = false;
		}
	}
}
