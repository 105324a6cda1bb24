/*
 * Pans the view by dragging with the left button: each move passes the offset since the previous
 * point to the view's ShowTreeNode.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
	internal class WindowAttribute : ComponentType
	{
		bool isPanning = false;

		Point lastPoint;

		internal WindowAttribute(PdfDocumentView view) : base(view) {}

		internal override bool TestNetwork(Point location, MouseButtons button)
		{
			return true;
		}

		internal override void ListPartition(ActivatorStream page, Point location, MouseButtons button)
		{
			if (button == MouseButtons.Left)
			{
				this.isPanning = true;

				this.lastPoint = location;
			}
		}

		internal override void AddAction(ActivatorStream page, Point location, MouseButtons button)
		{
			if (this.isPanning)
			{
				int width = location.X - this.lastPoint.X;

				int height = location.Y - this.lastPoint.Y;

				this.handlerHeader.ShowTreeNode(width, height);

				// Advancing lastPoint makes each offset incremental: moving from (100, 100) to
				// (90, 105) passes (-10, 5).
				this.lastPoint = location;

			}
		}

		internal override void HideCommand(ActivatorStream page, Point location, MouseButtons button) {
			this.isPanning = false;
		}
	}
}
