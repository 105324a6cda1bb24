/*
 * Pans the document view by dragging with the left button. UnregisterDomain starts a drag and
 * records the point, AllocateEmulator sends the change since the last point to the view's
 * DeleteConfig, and GenerateDialog ends the drag.
 */
using System.Drawing;
using System.Windows.Forms;

using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.View.Forms;

namespace MivaFen.View.Win
{
	#region class StoreLayout

	internal class StoreLayout : AssistantEditor
	{
		internal StoreLayout(PdfDocumentView documentView) : base(documentView)
		{
			this.isPanning = false;
		}
		
		internal override bool ExtractCommand(Point location, MouseButtons buttons)
		{
			return true;
		}
		
		internal override void UnregisterDomain(DeviceDesigner page, Point location, MouseButtons buttons)
		{
			if (buttons == MouseButtons.Left)
			{
				this.isPanning = true;
				this.lastPanPoint = location;
			}
		}
		
		internal override void AllocateEmulator(DeviceDesigner page, Point location, MouseButtons buttons)
		{
			if (this.isPanning)
			{
				// Deltas are incremental because lastPanPoint advances each time: moving from
				// (100,100) to (104,97) sends (4,-3).
				int deltaX = location.X - this.lastPanPoint.X;
				int deltaY = location.Y - this.lastPanPoint.Y;
				this.messageSet.DeleteConfig(deltaX, deltaY);
				this.lastPanPoint = location;
			}
		}
		
		internal override void GenerateDialog(DeviceDesigner page, Point location, MouseButtons buttons)
		{
			this.isPanning = false;
		}
		
		private bool isPanning;
		
		private Point lastPanPoint;
	}

	#endregion
}
