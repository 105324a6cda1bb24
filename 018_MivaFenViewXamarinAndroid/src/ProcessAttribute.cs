/*
 * Places a PdfVisualPage on screen as an integer rectangle of left, top, width and height.
 * AllocateBuilder maps a screen point into page coordinates. NavigateMenu stores in propStoreID
 * the fraction of the rectangle that lies inside a given view. versionHandle is the sort key used
 * by ClientInvoker.
 */
using Android.Views.Accessibility;
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Android
{
	internal class ProcessAttribute
	{
		internal ProcessAttribute(PdfVisualPage visualPage, int left, int top, int width, int height)
		{
			parentKeywords = visualPage;
			this.activeContainer = left;
			this.categoryInitialized = top;
			this.activeWindow = width;
			this.lastVariable = height;

			this.timerDisposed = 0;
			firstCancel = 0;
		}

		internal PdfPoint AllocateBuilder(double x, double y)
		{
			var p = new PdfPoint();
			// A linear mapping. With left 100, width 200 and a page 600 wide, x = 200 gives
			// (200-100)/200*600 = 300.
			p.X = (x - this.activeContainer) / activeWindow * parentKeywords.Page.Width;
			p.Y = (y - this.categoryInitialized) / lastVariable * parentKeywords.Page.Height;

			return p;
		}

		/// <summary>
		/// Computes the visible extent on each axis. If the rectangle starts before the view's
		/// edge, it takes the part past that edge, capped at the view size. Otherwise it takes the
		/// rectangle's own size, cut at the view's far edge. Example: left 50 and width 100 in a
		/// view at 0 with width 120 gives 120-50 = 70.
		/// </summary>
		internal void NavigateMenu(double viewLeft, double viewTop, double viewWidth, double viewHeight)
		{
			double width = 0;
			double height = 0;

			if (this.activeContainer < viewLeft)
			{
				width = this.activeContainer + this.activeWindow - viewLeft;

				if (width > viewWidth)
					width = viewWidth;
			}
			else
			{
				width = this.activeWindow;

				if (this.activeContainer - viewLeft + width > viewWidth)
				{
					width = viewWidth - (this.activeContainer - viewLeft);
				}
			}

			if (this.categoryInitialized < viewTop)
			{
				height = this.categoryInitialized + this.lastVariable - viewTop;

				if (height > viewHeight)
					height = viewHeight;
			}
			else
			{
				height = this.lastVariable;

				if (this.categoryInitialized - viewTop + height > viewHeight)
				{
					height = viewHeight - (this.categoryInitialized - viewTop);
				}
			}

			// The ratio of visible area to full area, 1.0 when the rectangle is fully inside. The
			// example above with the full height visible gives 0.7.
			propStoreID = width * height / (this.activeWindow * this.lastVariable);
		}

		internal int activeContainer;
		internal int categoryInitialized;
		internal int activeWindow;
		internal int lastVariable;

		internal int timerDisposed;
		internal int firstCancel;

		internal double propStoreID;
		internal int versionHandle;
		internal PdfVisualPage parentKeywords;
		internal object reasonDisposed;
	}
}
