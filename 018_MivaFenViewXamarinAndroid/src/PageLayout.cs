/*
 * Records where one page sits in view coordinates, along with its scroll offsets, sort key and
 * visual page. ToPagePoint scales a view point into page units across that rectangle.
 * ComputeVisibleRatio stores the fraction of the rectangle's area that lies inside a view
 * rectangle.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Android 
{
	internal class PageLayout
	{
		internal int X;

		internal int Y;

		internal int Width;

		internal int Height;

		internal int OffsetX;

		internal int OffsetY;

		internal double VisibleRatio;

		internal int SortKey;

		internal PdfVisualPage VisualPage;

		internal object Tag;

		internal PageLayout(PdfVisualPage visualPage, int x, int y, int width, int height)
		{
			VisualPage = visualPage;
			this.X = x;
			this.Y = y;
			this.Width = width;
			this.Height = height;
			this.OffsetX = 0;
			OffsetY = 0;
		}

		/// <summary>
		/// Example: with X=100, Width=200 and a page width of 600, view x=150 maps to 50/200*600 =
		/// 150 page units.
		/// </summary>
		internal PdfPoint ToPagePoint(double x, double y)
		{
			PdfPoint result = new PdfPoint();
			result.X = (x - this.X) / (double)this.Width * VisualPage.Page.Width;
			result.Y = (y - this.Y) / (double)Height * VisualPage.Page.Height;
			return result;
		}

		/// <summary>
		/// Each axis is clipped to the view separately. For example, X=0, Width=100, viewX=50 and
		/// viewWidth=200 leave 50 visible, and the same values on Y give 2500/10000 = 0.25.
		/// </summary>
		internal void ComputeVisibleRatio(double viewX, double viewY, double viewWidth, double viewHeight)
		{
			double val = 0.0;
			double val2 = 0.0;
			if (this.X < viewX)
			{
				val = (double)this.X + (double)this.Width - viewX;
				if (val > viewWidth)
				{
					val = viewWidth;
				}
			}
			else
			{
				val = this.Width;
				if ((double)this.X - viewX + val > viewWidth)
				{
					val = viewWidth - ((double)this.X - viewX);
				}
			}
			if (this.Y < viewY)
			{
				val2 = (double)this.Y + (double)this.Height - viewY;
				if (val2 > viewHeight)
				{
					val2 = viewHeight;
				}
			}
			else
			{
				val2 = this.Height;
				if ((double)this.Y - viewY + val2 > viewHeight)
				{
					val2 = viewHeight - ((double)this.Y - viewY);
				}
			}
			VisibleRatio = val * val2 / ((double)this.Width * (double)this.Height);
		}
	}
}
