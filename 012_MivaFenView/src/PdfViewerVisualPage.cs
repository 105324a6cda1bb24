/*
 * Places one page in the viewer's coordinate space by its left, top, width and height. It uses
 * that placement to map viewer points onto the page and to measure how much of the page a viewport
 * shows.
 */
using MivaFen.Graphics;

namespace MivaFen.View
{
	internal class PdfViewerVisualPage
	{
		internal int Left;
		internal int Top;
		internal int Width;
		internal int Height;

		internal int X1;
		internal int Y1;

		internal double VisibleArea;
		internal int PageNumber;

		internal PdfVisualPage VisualPage;
		internal object Context;

		internal PdfViewerVisualPage(PdfVisualPage visualPage, int left, int top, int width, int height)
		{
			this.VisualPage = visualPage;
			this.Left = left;
			this.Top = top;
			this.Width = width;
			this.Height = height;

			this.X1 = 0;
			this.Y1 = 0;
		}

		internal PdfPoint ConvertViewerPointToPdfVisualPoint(double x, double y)
		{
			PdfPoint pdfPoint = new PdfPoint();

			// Scales the offset from the page's left edge by the ratio of page width to on-screen
			// width, and does the same for y.
			pdfPoint.X = ((x - this.Left) / this.Width) * this.VisualPage.Page.Width;
			pdfPoint.Y = ((y - this.Top) / this.Height) * this.VisualPage.Page.Height;

			return pdfPoint;
		}

		internal void ComputeVisibleArea(double viewportLeft, double viewportTop, double viewportWidth, double viewportHeight)
		{
			double w = 0.0;
			double h = 0.0;

			if (this.Left < viewportLeft)
			{
				w = this.Left + this.Width - viewportLeft;
				if (w > viewportWidth)
				{
					w = viewportWidth;
				}
			}
			else
			{				
				w = this.Width;
				if (this.Left - viewportLeft + w > viewportWidth)
				{
					w = viewportWidth - (this.Left - viewportLeft);
				}
			}

			if (this.Top < viewportTop)
			{
				h = this.Top + this.Height - viewportTop;
				if (h > viewportHeight)
				{
					h = viewportHeight;
				}
			}
			else
			{
				h = this.Height;
				if (this.Top - viewportTop + h > viewportHeight)
				{
					h = viewportHeight - (this.Top - viewportTop);
				}
			}

			// Visible width and height are each clipped to the viewport, and the result is a
			// fraction of the page area. Left 100, Width 200 and a viewport from 0 to 250 give a
			// visible width of 150, or 0.75 across.
			this.VisibleArea = (w * h) / (this.Width * this.Height);
		}
	}
}
