using System;

using MivaFen;
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Mac
{
	/// <summary>
	/// Represents page gap derived from page CropBox that can be rendered.
	/// </summary>
	internal class OutlineSettings
	{
		internal int firstGenerator;
		internal int childData;
		internal int addressDisposed;
		internal int sessionList;
		internal int nextOptions;
		internal int currentNames;
		internal double childManager;
		internal int rootMessage;
		internal PdfVisualPage nextVariable;
		internal Object captionID;

		/// <summary>
		/// Position and size are in client pixels.
		/// </summary>
		internal OutlineSettings(PdfVisualPage page, int x, int y, int width, int height)
		{
			nextVariable = page;
			this.firstGenerator = x;
			this.childData = y;
			this.addressDisposed = width;
			this.sessionList = height;
			this.nextOptions = 0;
			this.currentNames = 0;
		}

		/// <summary>
		/// Converts client point to page point.
		/// </summary>
		/// <param name="x">Client x coordinate.</param>
		/// <param name="y">Client y coordinate.</param>
		/// <returns>The point in page coordinates.</returns>
		internal PdfPoint QuoteBookmark(double x, double y)
		{
			// Maps linearly from this rectangle onto the page size. For example, x =
			// firstGenerator + addressDisposed / 2 gives half the page width. A zero width or
			// height yields infinity or NaN.
			return new PdfPoint()
			{
				X = (x - firstGenerator) / addressDisposed * nextVariable.Page.Width,
				Y = (y - childData) / sessionList * nextVariable.Page.Height	
			};
		}

		/// <summary>
		/// Updates intersection ratio between this gap and the specified area.
		/// </summary>
		internal void EditDomain(double x, double y, double width, double height)
		{
			// Computes the fraction of this rectangle that lies inside the given area and stores
			// it in childManager. For example, a rectangle at x 100 with width 200 against an area
			// at x 150 with width 1000 gives gap_x 150; with full vertical overlap the ratio is
			// 0.75.
			double gap_x = 0;
			double gap_y = 0;

			if(firstGenerator < x)
			{
				gap_x = firstGenerator + addressDisposed - x;
				if(gap_x > width)
					gap_x = width;
			}
			else
			{
				gap_x = addressDisposed;
				if(firstGenerator - x + gap_x > width)
					gap_x = width - (firstGenerator - x);
			}

			if(childData < y)
			{
				gap_y = childData + sessionList - y;
				if(gap_y > height)
					gap_y = height;
			}
			else
			{
				gap_y = sessionList;
				if(childData - y + gap_y > height)
					gap_y = height - (childData - y);
			}

			// The integer product in the denominator is converted to double for the division.
			childManager = (gap_x * gap_y) / (addressDisposed * sessionList);
		}
	}
}
