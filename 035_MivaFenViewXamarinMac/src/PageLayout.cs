/*
 * Places one visual page at an integer rectangle in view coordinates and maps view points into
 * page units. ComputeVisibleRatio measures how much of that rectangle falls inside a given
 * viewport and stores the fraction in VisibleRatio. Order is the key that PageLayoutComparer sorts
 * layouts by.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Mac
{
	internal class PageLayout
	{
		internal int Left;
		internal int Top;
		internal int Width;
		internal int Height;
		internal int HorizontalOffset;
		internal int VerticalOffset;
		internal double VisibleRatio;
		internal int Order;
		internal PdfVisualPage VisualPage;
		internal object Tag;

		internal PageLayout(PdfVisualPage visualPage, int left, int top, int width, int height)
		{
			VisualPage = visualPage;
			Left = left;
			Top = top;
			Width = width;
			Height = height;
			HorizontalOffset = 0;
			VerticalOffset = 0;
		}

		internal PdfPoint ToPagePoint(double x, double y)
		{
			PdfPoint pdfPoint = new PdfPoint();
			// The mapping is linear: with Left 100, Width 200 and a page 612 wide, x = 200 maps to
			// (200 - 100) / 200 * 612 = 306.
			pdfPoint.X = (x - Left) / Width * VisualPage.Page.Width;
			pdfPoint.Y = (y - Top) / Height * VisualPage.Page.Height;
			return pdfPoint;
		}

		internal void ComputeVisibleRatio(double viewLeft, double viewTop, double viewWidth, double viewHeight)
		{
			double visibleWidth = 0.0;
			double visibleHeight = 0.0;
			// Each axis is clamped on its own. A page that starts before the viewport keeps only
			// the part past viewLeft, and a page that starts inside it loses whatever overflows
			// the far edge. Example: Left 0, Width 500, viewLeft 100 and viewWidth 300 give 400,
			// clamped to 300.
			if (Left < viewLeft)
			{
				visibleWidth = Left + Width - viewLeft;
				if (visibleWidth > viewWidth)
				{
					visibleWidth = viewWidth;
				}
			}
			else
			{
				visibleWidth = Width;
				if (Left - viewLeft + visibleWidth > viewWidth)
				{
					visibleWidth = viewWidth - (Left - viewLeft);
				}
			}
			if (Top < viewTop)
			{
				visibleHeight = Top + Height - viewTop;
				if (visibleHeight > viewHeight)
				{
					visibleHeight = viewHeight;
				}
			}
			else
			{
				visibleHeight = Height;
				if (Top - viewTop + visibleHeight > viewHeight)
				{
					visibleHeight = viewHeight - (Top - viewTop);
				}
			}
			// The ratio is visible area over full area, so 300 by 400 visible out of 500 by 800
			// gives 120000 / 400000 = 0.3.
			VisibleRatio = visibleWidth * visibleHeight / (Width * Height);
		}
	}
}
