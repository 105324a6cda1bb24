/*
 * Pan mode: a left-button press records an anchor point. Each move while the button is held sends
 * the offset from the anchor to UpdateImage and moves the anchor, and any release ends the drag.
 * Pressing at (10,10) and moving to (15,7) calls UpdateImage(5, -3).
 */
using System.Windows.Forms;
using System.Drawing;
using MivaFen.Content;
using System.Drawing.Drawing2D;

namespace MivaFen.View.Win
{
	internal class NodeConverter : QueueEventArgs
	{
		private bool singular;
		private Point point;
		internal NodeConverter(PdfDocumentView process)
			: base(process)
		{
			this.singular = false;
		}
		internal override bool DeleteProcess(Point point, MouseButtons buttons)
		{
			return true;
		}
		internal override void LoadOutline(VectorSet color, Point point, MouseButtons buttons)
		{
			if (buttons == MouseButtons.Left)
			{
				this.singular = true;
				this.point = point;
			}
		}

		internal override void ConnectMethod(VectorSet color, Point point, MouseButtons buttons)
		{
			if (this.singular == true)
			{
				int delta_x = point.X - this.point.X;
				int delta_y = point.Y - this.point.Y;

				this.process.UpdateImage(delta_x, delta_y);
				this.point = point;
			}
		}
		internal override void ExitTeltanex(VectorSet color, Point point, MouseButtons buttons)
		{
			this.singular = false;
		}
	}
}
