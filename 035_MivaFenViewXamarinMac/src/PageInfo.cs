/*
 * Records where a page sits in the view's integer layout and maps view coordinates into the page's
 * own coordinate space by proportional scaling. ComputeVisibleRatio stores in VisibleRatio the
 * fraction of the page rectangle that overlaps a given viewport. SortOrder is the key
 * PageInfoComparer sorts by.
 */
using System;
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Mac
{
	internal class PageInfo
	{
		internal Int32 X;
		internal Int32 Y;
		internal Int32 Width;
		internal Int32 Height;
		internal Int32 HorizontalOffset;
		internal Int32 VerticalOffset;
		internal Double VisibleRatio;
		internal Int32 SortOrder;
		internal PdfVisualPage VisualPage;
		internal object Tag;

		internal PageInfo(PdfVisualPage visualPage, Int32 x, Int32 y, Int32 width, Int32 height)
		{
			this.VisualPage = visualPage;
			this.X = x;
			this.Y = y;
			this.Width = width;
			this.Height = height;
			this.HorizontalOffset = 0;
			this.VerticalOffset = 0;
		}

		/// <summary>
		/// Both axes scale in the same direction, with no flip; example: X=100, Width=200, page
		/// width 612, so view x=200 maps to (200-100)/200*612 = 306.
		/// </summary>
		internal PdfPoint ToPagePoint(Double x, Double y)
		{
			PdfPoint pdfPoint = new PdfPoint()
			{
				X = (x - this.X) / this.Width * this.VisualPage.Page.Width,
				Y = (y - this.Y) / this.Height * this.VisualPage.Page.Height
			};

			return pdfPoint;
		}

		/// <summary>
		/// Example: page X=0, Width=100, view X=50 and view width 500 give a visible width of 50; a
		/// fully visible height then gives a ratio of 0.5.
		/// </summary>
		internal void ComputeVisibleRatio(Double viewX, Double viewY, Double viewWidth, Double viewHeight)
		{
			Double width = 0.0d;
			Double height = 0.0d;

			if (this.X < viewX)
			{
				width = (this.X + this.Width) - viewX;
				
				if (width > viewWidth)
				{
					width = viewWidth;
				}
			}
			else
			{
				width = this.Width;

				if ((this.X - viewX) + width > viewWidth)
				{
					width = viewWidth - (this.X - viewX);
				}
			}
			
			if (this.Y < viewY)
			{
				height = (this.Y + this.Height) - viewY;
				
				if (height > viewHeight)
				{
					height = viewHeight;
				}
			}
			else
			{
				height = this.Height;

				if ((this.Y - viewY) + height > viewHeight)
				{
					height = viewHeight - (this.Y - viewY);
				}
			}

			this.VisibleRatio = (width * height) / (this.Width * this.Height);
		}
	}
}
