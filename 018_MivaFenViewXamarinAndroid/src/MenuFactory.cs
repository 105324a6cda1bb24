/*
 * Places one visual page in view coordinates: its pixel rectangle, scroll offsets, a sort order
 * and a tag. ToPagePoint maps a view point into page units by linear scaling. ComputeVisibleRatio
 * stores how much of the page lies inside a given view rectangle.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Android
{
	internal class MenuFactory
	{
		internal int left;

		internal int top;

		internal int width;

		internal int height;

		internal int offsetX;

		internal int offsetY;

		internal double visibleRatio;

		internal int order;

		internal PdfVisualPage visualPage;

		internal object tag;

		internal MenuFactory(PdfVisualPage visualPage, int left, int top, int width, int height)
		{
			this.visualPage = visualPage;
			this.left = left;
			this.top = top;
			this.width = width;
			this.height = height;
			this.offsetX = 0;
			offsetY = 0;
		}

		internal PdfPoint ToPagePoint(double x, double y)
		{
			// A point at left + width/2 maps to half the page width. Points outside the rectangle
			// map outside the page, because nothing is clamped.
			return new PdfPoint
			{
				X = (x - (double)left) / (double)width * visualPage.Page.Width,
				Y = (y - (double)top) / (double)height * visualPage.Page.Height
			};
		}

		/// <summary>
		/// The visible fraction of this page inside the view rectangle, from 0 to 1. A page
		/// entirely outside gives zero, because negative spans are clamped at zero.
		/// </summary>
		internal void ComputeVisibleRatio(double viewLeft, double viewTop, double viewWidth, double viewHeight)
		{
			double visibleWidth = 0.0;
			double visibleHeight = 0.0;
			// If the page starts left of the view, the visible span runs from the view edge to the
			// page's right edge and is capped at the view width. Otherwise it starts at the page
			// edge and is trimmed at the view's right edge.
			if ((double)left < viewLeft)
			{
				visibleWidth = (double)left + (double)width - viewLeft;
				if (visibleWidth > viewWidth)
				{
					visibleWidth = viewWidth;
				}
			}
			else
			{
				visibleWidth = width;
				if ((double)left - viewLeft + visibleWidth > viewWidth)
				{
					visibleWidth = viewWidth - ((double)left - viewLeft);
				}
			}
			if ((double)top < viewTop)
			{
				visibleHeight = (double)top + (double)height - viewTop;
				if (visibleHeight > viewHeight)
				{
					visibleHeight = viewHeight;
				}
			}
			else
			{
				visibleHeight = height;
				if ((double)top - viewTop + visibleHeight > viewHeight)
				{
					visibleHeight = viewHeight - ((double)top - viewTop);
				}
			}
			// Example: a page 100 wide and 200 high at left 50, in a view starting at 0 with width
			// 100, shows 50 columns; at full height that gives 50*200/20000 = 0.5. A zero-area
			// page gives NaN.
			visibleRatio = System.Math.Max(0.0, visibleWidth) * System.Math.Max(0.0, visibleHeight) / (width * height);
		}
	}
}
