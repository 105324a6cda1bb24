/*
 * Records where one page sits in the view, in pixels, and converts view coordinates to page
 * coordinates. DisconnectPlugin stores in logHandle the fraction of the page's area that lies
 * inside a viewport.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Mac
{
	internal class TeltanexFactory
	{
		internal int addressInstance;
		internal int queryHeader;
		internal int currentCategory;
		internal int urlHandle;
		internal int lockHeader;
		internal int parentManager;
		internal double logHandle;
		internal int activeUrl;
		internal PdfVisualPage namesCount;
		internal object nextWindow;
		internal TeltanexFactory(PdfVisualPage page, int x, int y, int width, int height)
		{
			namesCount = page;
			addressInstance = x;
			queryHeader = y;
			currentCategory = width;
			urlHandle = height;
			lockHeader = 0;
			parentManager = 0;
		}

		internal PdfPoint DisconnectCommand(double x, double y)
		{
            // With the page at 50 and 200 wide, x 150 maps to 0.5 of the page width, which is 306
            // for a page 612 wide.
            return new PdfPoint()
			{
				X = (x - addressInstance) / currentCategory * namesCount.Page.Width,
				Y = (y - queryHeader) / urlHandle * namesCount.Page.Height
			};
		}

		internal void DisconnectPlugin(double left, double top, double width, double height)
		{
			double visibleWidth = 0.0;
			double visibleHeight = 0.0;
			// A page starting left of the viewport keeps only its part right of left: a page at 0
			// and 100 wide, with the viewport at 50, gives 50, so with full height the fraction is
			// 0.5.
			if (addressInstance < left)
			{
				visibleWidth = addressInstance + currentCategory - left;
				if (visibleWidth > width)
				{
					visibleWidth = width;
				}
			}
			else
			{
				visibleWidth = currentCategory;
				if (addressInstance - left + visibleWidth > width)
				{
					visibleWidth = width - (addressInstance - left);
				}
			}
			if (queryHeader < top)
			{
				visibleHeight = queryHeader + urlHandle - top;
				if (visibleHeight > height)
				{
					visibleHeight = height;
				}
			}
			else
			{
				visibleHeight = urlHandle;
				if (queryHeader - top + visibleHeight > height)
				{
					visibleHeight = height - (queryHeader - top);
				}
			}
			logHandle = visibleWidth * visibleHeight / (currentCategory * urlHandle);
		}
	}
}
