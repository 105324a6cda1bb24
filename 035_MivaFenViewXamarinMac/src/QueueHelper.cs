/*
 * Describes one tile of a rendered page: its page, row and column, a packed key, its pixel extent,
 * and the page-space rectangle it covers. TestPath turns the grid position into a page rectangle
 * in nodeInstance. It uses the page rectangle reasonCache, the full pixel size in activeFilter,
 * and the rotation.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Mac
{
	internal class QueueHelper
	{
		/// <summary>
		/// Tile edge length, in the same units as activeFilter[2] and activeFilter[3].
		/// </summary>
		internal const int fontHeader = 512;
		internal const int reasonPosition = 0x10;

		private CommandSerializer pageLayout;
		private int key;
		private int pageIndex;
		private int row;
		private int column;

		internal bool valuesList;
		internal int childSession;
		internal int categoryEnabled;
		internal int colorEnabled;
		internal int childData;
		internal int[] activeFilter;
		internal PdfStandardRectangle reasonCache;
		internal int windowCollection;
		internal PdfStandardRectangle nodeInstance;

		internal QueueHelper(CommandSerializer pageLayout, byte row, byte column)
		{
			this.pageLayout = pageLayout;
			// Read only once here, so assigning OpenDisk later changes neither pageIndex nor the
			// key.
			pageIndex = pageLayout.childSession.ToggleServer;
			this.row = row;
			this.column = column;
			// Row and column are bytes, so each fits its own 8 bits. For example, page 3, row 2,
			// column 5 gives 196608 + 512 + 5 = 197125, and keys stay distinct for page indices up
			// to 32767.
			key = (pageIndex << reasonPosition) + (row << 8) + column;
		}
		internal CommandSerializer OpenDisk
		{
			get
			{
				return pageLayout;
			}
			set
			{
				this.pageLayout = value;
			}
		}
		internal int DisableNetwork
		{
			get
			{
				return key;
			}
		}
		internal int CleanOptions
		{
			get
			{
				return pageIndex;
			}
		}
		internal int CleanEditor
		{
			get
			{
				return row;
			}
		}
		internal int FindVector
		{
			get
			{
				return column;
			}
		}
		internal void TestPath(int rotation)
		{
			double startX = reasonCache.LLX;
			double startY = reasonCache.LLY;
			double endX = reasonCache.URX;
			double endY = reasonCache.URY;

			// Rotations other than the listed cases leave nodeInstance as the whole page
			// rectangle.
			switch (rotation)
			{
				case 360:
				case 0:
					// For example, with activeFilter[2] 1024 and a page width of 612 from LLX 0,
					// column 1 gives startX 306 and endX 612. Each end is clamped to the page.
					startX = reasonCache.LLX + ((double)(column * fontHeader) / (double)activeFilter[2]) * reasonCache.Width;
					endX = startX + ((fontHeader) / (double)activeFilter[2]) * reasonCache.Width;
					if (endX > reasonCache.URX) endX = reasonCache.URX;

					endY = reasonCache.URY - ((double)(row * fontHeader) / (double)activeFilter[3]) * reasonCache.Height;
					startY = endY - ((fontHeader) / (double)activeFilter[3]) * reasonCache.Height;
					if (startY < reasonCache.LLY) startY = reasonCache.LLY;

					break;
				case 90:
				case -270:
					// At 90 degrees the row steps along X and the column along Y from LLY. The row
					// still divides by activeFilter[3] and the column by activeFilter[2].
					startX = reasonCache.LLX + ((double)(row * fontHeader) / (double)activeFilter[3]) * reasonCache.Width;
					endX = startX + ((fontHeader) / (double)activeFilter[3]) * reasonCache.Width;
					if (endX > reasonCache.URX) endX = reasonCache.URX;

					startY = reasonCache.LLY + ((double)(column * fontHeader) / (double)activeFilter[2]) * reasonCache.Height;
					endY = startY + ((fontHeader) / (double)activeFilter[2]) * reasonCache.Height;
					if (endY > reasonCache.URY) endY = reasonCache.URY;

					break;
				case 180:
				case -180:
					// At 180 degrees the column counts leftwards from URX and the row upwards from
					// LLY.
					endX = reasonCache.URX - ((double)(column * fontHeader) / (double)activeFilter[2]) * reasonCache.Width;
					startX = endX - ((fontHeader) / (double)activeFilter[2]) * reasonCache.Width;
					if (startX < reasonCache.LLX) startX = reasonCache.LLX;

					startY = reasonCache.LLY + ((double)(row * fontHeader) / (double)activeFilter[3]) * reasonCache.Height;
					endY = startY + ((fontHeader) / (double)activeFilter[3]) * reasonCache.Height;
					if (endY > reasonCache.URY) endY = reasonCache.URY;
					break;
				case 270:
				case -90:
					// At 270 degrees the column counts down from URY and the row leftwards from
					// URX.
					endY = reasonCache.URY - ((double)(column * fontHeader) / (double)activeFilter[2]) * reasonCache.Height;
					startY = endY - ((fontHeader) / (double)activeFilter[2]) * reasonCache.Height;
					if (startY < reasonCache.LLY) startY = reasonCache.LLY;

					endX = reasonCache.URX - ((double)(row * fontHeader) / (double)activeFilter[3]) * reasonCache.Width;
					startX = endX - ((fontHeader) / (double)activeFilter[3]) * reasonCache.Width;
					if (startX < reasonCache.LLX) startX = reasonCache.LLX;

					break;
			}

			nodeInstance = new PdfStandardRectangle(startX, startY, endX, endY);
		}
		public override string ToString()
		{
			// The format string is read from the resource table at that offset and receives the
			// page index, row and column.
			return string.Format(ImageTable.ReplaceView(0xAD), pageIndex, row, column);
		}
	}
}
