using System.Drawing;

namespace MivaFen.Inspector
{
	/// <summary>
	/// The overlay of a box: the selected object's bounds. A null box draws nothing.
	/// </summary>
	internal class ReferenceDesigner : ConditionStream
	{
		private NetworkScope lineAvailable;

		internal ReferenceDesigner(NetworkScope lineAvailable)
		{
			this.lineAvailable = lineAvailable;
		}

		internal override void SaveLine(System.Drawing.Graphics lineAvailable, Point managerInitialized, int activeMessage)
		{
			if (this.lineAvailable != null)
			{
				RectangleF box = Area(managerInitialized, activeMessage);
				lineAvailable.DrawRectangle(Pens.Red, box.X, box.Y, box.Width, box.Height);
			}
		}

		internal override string RebuildAddin(Point lineAvailable, Point managerInitialized, PaneInvoker activeMessage, int lastPropStore)
		{
			if (this.lineAvailable != null && Area(managerInitialized, lastPropStore).Contains(lineAvailable))
			{
				return this.lineAvailable.ToString();
			}

			return null;
		}

		private RectangleF Area(Point managerInitialized, int activeMessage)
		{
			PointF a = Place(lineAvailable.ReplaceComponent, lineAvailable.AttachDrive, managerInitialized, activeMessage);
			PointF b = Place(lineAvailable.ReplaceComponent + lineAvailable.ToggleDatabase, lineAvailable.AttachDrive + lineAvailable.EditConfig, managerInitialized, activeMessage);
			return RectangleF.FromLTRB(System.Math.Min(a.X, b.X), System.Math.Min(a.Y, b.Y), System.Math.Max(a.X, b.X), System.Math.Max(a.Y, b.Y));
		}
	}
}
