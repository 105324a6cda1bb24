using System.Drawing;

namespace MivaFen.Inspector
{
	/// <summary>
	/// An overlay the content view draws over its page: the box of the selected object or the
	/// points of the selected detail row. Page units are drawn from the page's origin on the
	/// control at the view's zoom in percent. Not the generic image class ConditionStream&lt;T&gt;.
	/// </summary>
	internal abstract class ConditionStream
	{
		internal abstract void SaveLine(System.Drawing.Graphics lineAvailable, Point managerInitialized, int activeMessage);

		/// <summary>
		/// The hint for the pointer position; null when the pointer is not over the overlay.
		/// </summary>
		internal abstract string RebuildAddin(Point lineAvailable, Point managerInitialized, PaneInvoker activeMessage, int lastPropStore);

		/// <summary>
		/// Where a page point lies on the control.
		/// </summary>
		protected static PointF Place(double x, double y, Point managerInitialized, int activeMessage)
		{
			return new PointF((float)(managerInitialized.X + x * activeMessage / 100), (float)(managerInitialized.Y + y * activeMessage / 100));
		}
	}
}
