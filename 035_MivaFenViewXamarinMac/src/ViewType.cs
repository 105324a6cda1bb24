/*
 * Describes one 512-pixel tile of a page: its grid row and column, a level taken from the visual
 * page, and a packed identifier used as the cache and pending-render key. It also holds the pixel
 * bounds of its buffer and the page-space rectangle it covers. The pixel and page fields are
 * assigned from outside, and SetBlockPointsBox derives blockPointBox from them.
 */
using MivaFen;
using MivaFen.Graphics;
using MivaFen.View.Xamarin.Mac;

namespace MivaFen.View.Xamarin.Mac
{
	internal class ViewType
	{
		/// <summary>
		/// Tile edge in pixels, and the shift that places the level above the row and column bytes.
		/// </summary>
		internal const int blockSizeInPixels = 512;
		internal const int rowOrColumnPower = 16;
		private FunctionLoader _pageBlock;
		private int _blockIdentifier;
		private int _blockPower;
		private int _blockRow;
		private int _blockColumn;
		internal bool isThumbnail;
		internal int blockLineSizeFirstPixel;
		internal int blockColumnSizeFirstPixel;
		internal int blockLineSizeLastPixel;
		internal int blockColumnSizeLastPixel;
		/// <summary>
		/// Pixel origin at [0] and [1], total width and height in pixels at [2] and [3].
		/// QueueContext builds its bounding box from these.
		/// </summary>
		internal int[] blockSizeInPixelsArray;
		internal PdfStandardRectangle pageBox;
		internal int pageRotation;
		internal PdfStandardRectangle blockPointBox;
		internal ViewType(FunctionLoader pageBlock, byte blockRow, byte blockColumn)
		{
			_pageBlock = pageBlock;
			_blockPower = pageBlock.visualPage.DisableForm;
			_blockRow = blockRow;
			_blockColumn = blockColumn;
			// Level 3, row 2 and column 5 pack to 196608 + 512 + 5 = 197125. Row and column are
			// bytes, so they fit their eight-bit slots.
			_blockIdentifier = (_blockPower << rowOrColumnPower) + (blockRow << 8) + blockColumn;
		}

		internal FunctionLoader FunctionBlockOption
		{
			get
			{
				return _pageBlock;
			}
			set
			{
				_pageBlock = value;
			}
		}
		internal int BlockIdentifier
		{
			get
			{
				return _blockIdentifier;
			}
		}
		internal int BlockPower
		{
			get
			{
				return _blockPower;
			}
		}
		internal int BlockRow
		{
			get
			{
				return _blockRow;
			}
		}
		internal int BlockColumn
		{
			get
			{
				return _blockColumn;
			}
		}
		/// <summary>
		/// Maps the tile to page space for the rotation. The tile's share of the pixel extent is
		/// scaled by the page box size, measured from the edge where the tile grid starts, and the
		/// far edge is clamped to the page box. Other rotation values leave the whole page box.
		/// </summary>
		internal void SetBlockPointsBox(int rotation)
		{
			double xMin = pageBox.LLX;
			double minY = pageBox.LLY;
			double xMax = pageBox.URX;
			double yMax = pageBox.URY;

			switch (rotation)
			{
				case 0:
				case 360:

					// With page width 612 and pixel width 1224, column 1 gives xMin 512/1224 of
					// 612 = 256 and xMax 512. Rows count down from the top edge.
					xMin = pageBox.LLX + (_blockColumn * blockSizeInPixels / (double)blockSizeInPixelsArray[2]) * pageBox.Width;
					xMax = xMin + blockSizeInPixels / (double)blockSizeInPixelsArray[2] * pageBox.Width;
					if (xMax > pageBox.URX)
					{
						xMax = pageBox.URX;
					}

					yMax = pageBox.URY - (_blockRow * blockSizeInPixels / (double)blockSizeInPixelsArray[3]) * pageBox.Height;
					minY = yMax - blockSizeInPixels / (double)blockSizeInPixelsArray[3] * pageBox.Height;
					if (minY < pageBox.LLY)
					{
						minY = pageBox.LLY;
					}

					break;
				case 90:
				case -270:

					xMin = pageBox.LLX + (_blockRow * blockSizeInPixels / (double)blockSizeInPixelsArray[3]) * pageBox.Width;
					xMax = xMin + blockSizeInPixels / (double)blockSizeInPixelsArray[3] * pageBox.Width;
					if (xMax > pageBox.URX)
					{
						xMax = pageBox.URX;
					}

					minY = pageBox.LLY + (_blockColumn * blockSizeInPixels / (double)blockSizeInPixelsArray[2]) * pageBox.Height;
					yMax = minY + blockSizeInPixels / (double)blockSizeInPixelsArray[2] * pageBox.Height;
					if (yMax > pageBox.URY)
					{
						yMax = pageBox.URY;
					}

					break;
				case 180:
				case -180:

					xMax = pageBox.URX - (_blockColumn * blockSizeInPixels / (double)blockSizeInPixelsArray[2]) * pageBox.Width;
					xMin = xMax - blockSizeInPixels / (double)blockSizeInPixelsArray[2] * pageBox.Width;
					if (xMin < pageBox.LLX)
					{
						xMin = pageBox.LLX;
					}

					minY = pageBox.LLY + (_blockRow * blockSizeInPixels / (double)blockSizeInPixelsArray[3]) * pageBox.Height;
					yMax = minY + blockSizeInPixels / (double)blockSizeInPixelsArray[3] * pageBox.Height;
					if (yMax > pageBox.URY)
					{
						yMax = pageBox.URY;
					}

					break;
				case 270:
				case -90:

					yMax = pageBox.URY - (_blockColumn * blockSizeInPixels / (double)blockSizeInPixelsArray[2]) * pageBox.Height;
					minY = yMax - blockSizeInPixels / (double)blockSizeInPixelsArray[2] * pageBox.Height;
					if (minY < pageBox.LLY)
					{
						minY = pageBox.LLY;
					}

					xMax = pageBox.URX - (_blockRow * blockSizeInPixels / (double)blockSizeInPixelsArray[3]) * pageBox.Width;
					xMin = xMax - blockSizeInPixels / (double)blockSizeInPixelsArray[3] * pageBox.Width;
					if (xMin < pageBox.LLX)
					{
						xMin = pageBox.LLX;
					}

					break;
			}

			blockPointBox = new PdfStandardRectangle(xMin, minY, xMax, yMax);
		}
		public override string ToString()
		{
			// The format string comes from the resource table at offset 173, with level, row and
			// column as its arguments.
			return string.Format(ActivatorDictionary.DecodeTextString(173), _blockPower, _blockRow, _blockColumn);
		}
	}
}
