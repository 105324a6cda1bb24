/*
 * Holds one page's placement on screen in pixels (left, top, width, height) together with the page
 * it shows. QuoteFunction maps a screen point into page units, and SortPath stores in
 * userDataInitialized the share of the placed rectangle that falls inside a given area;
 * EditorEditor orders instances by nextData.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
	internal class BitmapEditor
	{
		internal int userDataCount;

		internal int previousUserData;

		internal int propStoreID;

		internal int optionsPosition;

		internal int firstHandler;

		internal int activeColor;

		internal double userDataInitialized;

		internal int nextData;

		internal PdfVisualPage reasonHandle;

		internal object parentMessage;

		internal BitmapEditor(PdfVisualPage page, int left, int top, int width, int height)
		{
			this.reasonHandle = page;
			this.userDataCount = left;
			this.previousUserData = top;
			this.propStoreID = width;
			this.optionsPosition = height;
			this.firstHandler = 0;
			this.activeColor = 0;
		}

		/// <summary>
		/// Scales the offset from the rectangle's corner by page size over pixel size: with left
		/// 100, width 200 and a page 612 wide, x 200 gives (100 / 200) * 612 = 306.
		/// </summary>
		internal PdfPoint QuoteFunction(double x, double y)
		{
			PdfPoint point = new PdfPoint();
			point.X = (x - (double)this.userDataCount) / (double)this.propStoreID * this.reasonHandle.Page.Width;
			point.Y = (y - (double)this.previousUserData) / (double)this.optionsPosition * this.reasonHandle.Page.Height;
			return point;
		}

		/// <summary>
		/// x1, y1 are the area's corner and x2, y2 its extent; dx and dy become the overlap on each
		/// axis, so left 0, width 100, x1 50, x2 200 gives dx 50, half the width.
		/// </summary>
		internal void SortPath(double x1, double y1, double x2, double y2)
		{
			double dx = 0.0;
			double dy = 0.0;
			if ((double)this.userDataCount < x1)
			{
				dx = (double)this.userDataCount + (double)this.propStoreID - x1;
				if (dx > x2)
					dx = x2;
			}
			else
			{
				dx = this.propStoreID;
				if ((double)this.userDataCount - x1 + dx > x2)
					dx = x2 - ((double)this.userDataCount - x1);
			}
			if ((double)this.previousUserData < y1)
			{
				dy = (double)this.previousUserData + (double)this.optionsPosition - y1;
				if (dy > y2)
					dy = y2;
			}
			else
			{
				dy = this.optionsPosition;
				if ((double)this.previousUserData - y1 + dy > y2)
					dy = y2 - ((double)this.previousUserData - y1);
			}

			userDataInitialized = dx * dy / ((double)this.propStoreID * (double)this.optionsPosition);
		}
	}
}
