/*
 * Places a rendered page on the view surface as an integer rectangle and converts view coordinates
 * to page coordinates. ToPagePoint scales a point's offset within the rectangle to page units.
 * ComputeVisibleRatio stores in visibleRatio the share of the rectangle that a viewport shows.
 * Callers read and set sortOrder, tag and the two user values.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
	internal class PageLayout
	{
		internal int left;

		internal int top;

		internal int width;

		internal int height;

		internal int userValue1;

		internal int userValue2;

		internal double visibleRatio;

		internal int sortOrder;

		internal PdfVisualPage visualPage;

		internal object tag;

		internal PageLayout(PdfVisualPage visualPage, int left, int top, int width, int height)
		{
			this.visualPage = visualPage;
			this.left = left;
			this.top = top;
			this.width = width;
			this.height = height;
			this.userValue1 = 0;
			this.userValue2 = 0;
		}

		internal PdfPoint ToPagePoint(double x, double y)
		{
			// Example: a point 50 units right of left on a 200-wide layout of a 600-unit-wide page
			// maps to 50 / 200 * 600 = 150.
			double pageX = (x - (double)this.left) / (double)this.width * this.visualPage.Page.Width;
			double pageY = (y - (double)this.top) / (double)this.height * this.visualPage.Page.Height;
			return new PdfPoint()
			{
				X = pageX,
				Y = pageY
			};
		}

		internal void ComputeVisibleRatio(double viewX, double viewY, double viewWidth, double viewHeight)
		{
			double visibleWidth = 0;
			double visibleHeight = 0;
			// When the rectangle starts left of the viewport, the visible width is its right edge
			// minus the viewport's left, capped at the viewport width; otherwise the full width is
			// cut where it passes the viewport's right edge, and the same rule is applied
			// vertically below.
			if (this.left < viewX)
			{
				visibleWidth = ((double)this.left + (double)this.width - viewX);
				if (visibleWidth > viewWidth)
				{
					visibleWidth = viewWidth;
				}
			}
			else
			{
				visibleWidth = this.width;
				if ((double)this.left - viewX + visibleWidth > viewWidth)
				{
					visibleWidth = viewWidth - ((double)this.left - viewX);
				}
			}
			if (this.top < viewY)
			{
				visibleHeight = ((double)this.top + (double)this.height - viewY);
				if (visibleHeight > viewHeight)
				{
					visibleHeight = viewHeight;
				}
			}
			else
			{
				visibleHeight = this.height;
				if ((double)this.top - viewY + visibleHeight > viewHeight)
				{
					visibleHeight = viewHeight - ((double)this.top - viewY);
				}
			}
			// Visible area over full area: 100 of 200 pixels wide and the full height shown gives
			// 0.5.
			this.visibleRatio = visibleWidth * visibleHeight / (double)(this.width * this.height);
		}
	}
}
