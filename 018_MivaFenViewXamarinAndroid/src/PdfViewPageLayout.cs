/*
 * Holds where one page sits in view coordinates and maps view points back to page units. It also
 * records how much of it a viewport shows, and ExpandedState is the key PagesComparer sorts by.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Android
{
	internal class PdfViewPageLayout
	{
		internal PdfViewPageLayout(PdfVisualPage page, int x, int y, int width, int height)
		{
			this.VisualPage = page;
			this.X = x;
			this.Y = y;
			this.Width = width;
			this.Height = height;
			this.EllipseWidth = 0;
			this.EllipseHeight = 0;
		}

		internal int X;
		internal int Y;
		internal int Width;
		internal int Height;

		internal int EllipseWidth; // dst ellipse width
		internal int EllipseHeight; // dst ellipse height

		internal double VisibleFraction;
		internal int ExpandedState;
		internal object Tag;

		internal PdfVisualPage VisualPage;

		/// <summary>
		/// Removes the layout origin, divides by the layout size and scales to page units; with
		/// X=100, Width=200 and a page width of 600, x=200 gives (100/200)*600=300.
		/// </summary>
		internal MivaFen.Graphics.PdfPoint ToPagePoint(double x, double y)
		{
			PdfPoint location = new PdfPoint()
			{
				X = (x - this.X) / this.Width * this.VisualPage.Page.Width,
				Y = (y - this.Y) / this.Height * this.VisualPage.Page.Height
			};

			return location;
		}

		/// <summary>
		/// Clips each axis against the viewport; with X=50, Width=100, x=0 and width=120, the width
		/// becomes 120-50=70.
		/// </summary>
		internal void UpdateVisibleFraction(double x, double y, double width, double height)
		{
			double visibleWidth;
			double visibleHeight;

			if (this.X < x)
			{
				visibleWidth = this.X + this.Width - x;
				if (visibleWidth > width)
				{
					visibleWidth = width;
				}
			}
			else
			{
				visibleWidth = this.Width;
				if (this.X - x + visibleWidth > width)
				{
					visibleWidth = width - (this.X - x);
				}
			}

			if (this.Y < y)
			{
				visibleHeight = this.Y + this.Height - y;
				if (visibleHeight > height)
				{
					visibleHeight = height;
				}
			}
			else
			{
				visibleHeight = this.Height;
				if (this.Y - y + visibleHeight > height)
				{
					visibleHeight = height - (this.Y - y);
				}
			}

			this.VisibleFraction = visibleWidth * visibleHeight / (this.Width * this.Height);
		}
	}
}
