/*
 * Records where one visual page sits in view coordinates and maps view points onto that page.
 * ToPagePoint scales an offset within the layout rectangle by the page size over the layout size.
 * UpdateVisibleRatio stores the fraction of the layout rectangle that lies inside a given
 * viewport.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Mac
{
	internal class PageLayoutInfo
	{
		internal int x;
		internal int y;
		internal int width;
		internal int height;
		internal int offsetX;
		internal int offsetY;
		internal double visibleRatio;
		internal int order;
		internal PdfVisualPage visualPage;
		internal object tag;

		internal PageLayoutInfo(PdfVisualPage visualPage,
								 int x,
								 int y,
								 int width,
								 int height)
		{
			this.visualPage = visualPage;
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;

			this.offsetX = 0;
			this.offsetY = 0;
		}

		/// <summary>
		/// Example: x=100, width=200 and page width 600 turn viewX 150 into (50/200)*600 = 150 page
		/// units.
		/// </summary>
		internal PdfPoint ToPagePoint(double viewX,
									  double viewY)
		{
			return new PdfPoint()
			{
				X = ((viewX - this.x) / this.width) * this.visualPage.Page.Width,
				Y = ((viewY - this.y) / this.height) * this.visualPage.Page.Height
			};
		}

		internal void UpdateVisibleRatio(double viewX,
									  double viewY,
									  double viewWidth,
									  double viewHeight)
		{
			double wiCorrected = 0;
			double hiCorrected = 0;

			// Each axis is clipped on its own; e.g. x=50, width=100, viewX=100 and viewWidth=200
			// leave 50 visible columns.
			if (this.x < viewX)
			{
				wiCorrected = this.x + this.width - viewX;

				if (wiCorrected > viewWidth)
					wiCorrected = viewWidth;
			}
			else
			{
				wiCorrected = this.width;

				if (this.x - viewX + wiCorrected > viewWidth)
					wiCorrected = viewWidth - (this.x - viewX);
			}

			if (this.y < viewY)
			{
				hiCorrected = this.y + this.height - viewY;

				if (hiCorrected > viewHeight)
					hiCorrected = viewHeight;
			}
			else
			{
				hiCorrected = this.height;

				if (this.y - viewY + hiCorrected > viewHeight)
					hiCorrected = viewHeight - (this.y - viewY);
			}

			// This is visible area over full area, so 1 means the layout lies wholly inside the
			// viewport.
			this.visibleRatio = ((wiCorrected * hiCorrected) / ((this.width * this.height)));
		}
	}
}
