/*
 * Records where a visual page sits in client pixels (x, y, width, height) and relates that
 * placement to page units. ShowControl maps a client point into page coordinates by proportion.
 * FormatAssembly stores in overlap the fraction of this rectangle that lies inside a viewport.
 * renderArea is the key BuilderToken sorts by.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Android
{
	class StubTree
	{
		internal int x;

		internal int y;

		internal int width;

		internal int height;

		internal int topMargin;

		internal int leftMargin;

		internal double overlap;

		internal int renderArea;

		internal PdfVisualPage visualPage;

		internal object renderedRegion;

		internal StubTree(PdfVisualPage visualPage, int x, int y, int width, int height)
		{
			this.visualPage = visualPage;

			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;

			this.topMargin = 0;
			this.leftMargin = 0;
		}

		internal PdfPoint ShowControl(double clientX, double clientY)
		{
			var point = new PdfPoint();

			// Example: x 100, width 200, page Width 612; clientX 200 maps to (100 / 200) * 612 =
			// 306.
			point.X = ((clientX - x) / (double)this.width) * this.visualPage.Page.Width;
			point.Y = ((clientY - y) / (double)this.height) * this.visualPage.Page.Height;

			return point;
		}

		internal void FormatAssembly(double left, double top, double width, double height)
		{
			double matchedWidth = 0;
			double matchedHeight = 0;

			// When the rectangle starts left of the viewport, only the part right of left counts,
			// capped at the viewport width.
			if (this.x < left)
			{
				matchedWidth = this.x + this.width - left;

				if (matchedWidth > width)
				{
					matchedWidth = width;
				}
			}
			else
			{
				matchedWidth = this.width;

				if ((this.x - left + matchedWidth) > width)
				{
					matchedWidth = width - (this.x - left);
				}
			}

			if (this.y < top)
			{
				matchedHeight = this.y + this.height - top;

				if (matchedHeight > height)
				{
					matchedHeight = height;
				}
			}
			else
			{
				matchedHeight = this.height;

				if ((this.y - top + matchedHeight) > height)
				{
					matchedHeight = height - (this.y - top);
				}
			}

			// Example: x 0, width 100, viewport left 50 and wide enough: the matched width is 50,
			// so with full height overlap is 0.5. A rectangle entirely outside the viewport yields
			// zero or a negative value, which is not clamped.
			this.overlap = (matchedWidth * matchedHeight) / (this.width * this.height);
		}
	}
}
