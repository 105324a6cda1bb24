/*
 * Describes one tile of a page: its page layout, row and column, a packed lookup key, its pixel
 * extents and the page-space rectangle it covers. CloseResource derives that rectangle from the
 * page rectangle in uriToken and the pixel sizes in queryList, so both must be set before it is
 * called.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Mac
{
	internal class DirectoryHelper
	{
		internal const int addressInstance = 512;
		internal const int queryHeader = 16;
		private TeltanexFactory pageLayout;
		private int key;
		private int pageIndex;
		private int row;
		private int column;
		internal bool activeUrl;
		internal int namesCount;
		internal int nextWindow;
		internal int variableCount;
		internal int timerSet;
		internal int[] queryList;
		internal PdfStandardRectangle uriToken;
		internal int pathPosition;
		internal PdfStandardRectangle variableCollection;
		internal DirectoryHelper(TeltanexFactory pageLayout, byte row, byte column)
		{
			this.pageLayout = pageLayout;
			pageIndex = pageLayout.namesCount.PrintDockingPane;
			this.row = row;
			this.column = column;
			// Page 3, row 2, column 5 gives the key 196608 + 512 + 5 = 197125. Row and column come
			// from bytes, so each stays inside its own 8 bits.
			key = (pageIndex << 16) + (row << 8) + column;
		}

		internal TeltanexFactory AllocateResource
		{
			get
			{
				return pageLayout;
			}
			set
			{
				pageLayout = value;
			}
		}

		internal int AllocateReference
		{
			get
			{
				return key;
			}
		}

		internal int EnableMemory
		{
			get
			{
				return pageIndex;
			}
		}

		internal int BatchBuildTemplate
		{
			get
			{
				return row;
			}
		}

		internal int NavigateConnection
		{
			get
			{
				return column;
			}
		}

		internal void CloseResource(int rotation)
		{
			double left = uriToken.LLX;
			double bottom = uriToken.LLY;
			double right = uriToken.URX;
			double top = uriToken.URY;
			// Each tile spans 512 pixels, so one step covers 512 / queryList[2] (or queryList[3])
			// of the rectangle's width or height. Rotation swaps which axis row and column walk
			// and which corner the counting starts from. Any other rotation value leaves the whole
			// rectangle.
			switch (rotation)
			{
			case 0:
			case 360:
				left = uriToken.LLX + column * 512.0 / queryList[2] * uriToken.Width;
				right = left + 512.0 / queryList[2] * uriToken.Width;
				// The last tile is trimmed to the rectangle: with LLX 0, width 600, queryList[2]
				// 1200 and column 2, left is 512 and right 768, which is clamped to 600.
				if (right > uriToken.URX)
				{
					right = uriToken.URX;
				}
				top = uriToken.URY - row * 512.0 / queryList[3] * uriToken.Height;
				bottom = top - 512.0 / queryList[3] * uriToken.Height;
				if (bottom < uriToken.LLY)
				{
					bottom = uriToken.LLY;
				}
				break;
			case 90:
			case -270:
				left = uriToken.LLX + row * 512.0 / queryList[3] * uriToken.Width;
				right = left + 512.0 / queryList[3] * uriToken.Width;
				if (right > uriToken.URX)
				{
					right = uriToken.URX;
				}
				bottom = uriToken.LLY + column * 512.0 / queryList[2] * uriToken.Height;
				top = bottom + 512.0 / queryList[2] * uriToken.Height;
				if (top > uriToken.URY)
				{
					top = uriToken.URY;
				}
				break;
			case 180:
			case -180:
				right = uriToken.URX - column * 512.0 / queryList[2] * uriToken.Width;
				left = right - 512.0 / queryList[2] * uriToken.Width;
				if (left < uriToken.LLX)
				{
					left = uriToken.LLX;
				}
				bottom = uriToken.LLY + row * 512.0 / queryList[3] * uriToken.Height;
				top = bottom + 512.0 / queryList[3] * uriToken.Height;
				if (top > uriToken.URY)
				{
					top = uriToken.URY;
				}
				break;
			case 270:
			case -90:
				top = uriToken.URY - column * 512.0 / queryList[2] * uriToken.Height;
				bottom = top - 512.0 / queryList[2] * uriToken.Height;
				if (bottom < uriToken.LLY)
				{
					bottom = uriToken.LLY;
				}
				right = uriToken.URX - row * 512.0 / queryList[3] * uriToken.Width;
				left = right - 512.0 / queryList[3] * uriToken.Width;
				if (left < uriToken.LLX)
				{
					left = uriToken.LLX;
				}
				break;
			}
			variableCollection = new PdfStandardRectangle(left, bottom, right, top);
		}

		public override string ToString()
		{
			// Formats page index, row and column with a format string read from StreamInvoker.
			return string.Format(MivaFen.View.Xamarin.Mac.StreamInvoker.DetachQueue(173), pageIndex, row, column);
		}
	}
}
