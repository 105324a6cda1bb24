/*
 * Describes one image tile of a rendered page and where it sits. It keeps the tile's gap
 * (OutlineSettings), page index, row and column, and a sort id that packs page, row and column
 * into one int. TestCondition maps the tile's row and column onto a sub-rectangle of rootSession
 * for a given page rotation and stores it in lineCount. Before calling it, rootSession must be
 * set, and address must hold the image's pixel width in element 2 and its height in element 3.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Mac
{
	/// <summary>
	/// Represents image tile region args.
	/// </summary>
	internal class ActivatorOptions
	{
		/// <summary>
		/// Tile edge in pixels; TestCondition multiplies the row or column by it to find where the
		/// tile starts in the image.
		/// </summary>
		internal const int IMAGE_TILE_SIZE = 512;
		/// <summary>
		/// The page index is shifted above the low 16 bits, which hold the row in bits 8-15 and the
		/// column in bits 0-7.
		/// </summary>
		internal const int IMAGE_TILE_SIZE_SHIFT = 16;

		OutlineSettings m_gapInfo;
		int m_pageIndex;
		int m_rowNumber;
		int m_sortId;
		int m_columnNumber;
		internal bool rootMessage;
		internal int nextVariable;
		internal int captionID;
		internal int lineToken;
		internal int parentOutput;
		internal int[] address;
		internal PdfStandardRectangle rootSession;
		internal int categoryAvailable;
		internal PdfStandardRectangle lineCount;

		internal ActivatorOptions(OutlineSettings info, byte row, byte col)
		{
			m_gapInfo = info;
			// The page index is taken from the gap's visual page, not passed in.
			m_pageIndex = info.nextVariable.RebuildRegistry;
			m_rowNumber = row;
			m_columnNumber = col;
			// Row and column are bytes, so each fits in 8 bits and ids stay distinct. Example:
			// page 3, row 2, column 5 gives 196608 + 512 + 5 = 197125.
			m_sortId = (m_pageIndex << IMAGE_TILE_SIZE_SHIFT) + (row << 8) + col;
		}

		internal OutlineSettings ListTemplate
		{
			get
			{
				return m_gapInfo;
			}
			set
			{
				m_gapInfo = value;
			}
		}

		/// <summary>
		/// Gets id for sort operation.
		/// </summary>
		internal int PublishVector
		{
			get
			{
				return m_sortId;
			}
		}

		/// <summary>
		/// Gets page index.
		/// </summary>
		internal int ListTeltanex
		{
			get
			{
				return m_pageIndex;
			}
		}

		/// <summary>
		/// Gets row number.
		/// </summary>
		internal int DisableMethod
		{
			get
			{
				return m_rowNumber;
			}
		}

		/// <summary>
		/// Gets column number.
		/// </summary>
		internal int BatchBuildDatabase
		{
			get
			{
				return m_columnNumber;
			}
		}

		/// <summary>
		/// Updates the tile region using specified rotation angle.
		/// </summary>
		/// <param name="rotatedegrees">Rotation angle in degrees.</param>
		internal void TestCondition(int rotatedegrees)
		{
			// Starts from the whole rectangle, so an angle not listed below leaves lineCount equal
			// to rootSession.
			double x = rootSession.LLX;
			double y = rootSession.LLY;
			double x1 = rootSession.URX;
			double y1 = rootSession.URY;
			switch(rotatedegrees)
			{
				case 0:
				case 360:
				{
					// Columns advance along x from the left and rows run down from the top.
					// Example: column 1, address[2] = 1024, Width 200, LLX 0 gives x =
					// 512/1024*200 = 100 and x1 = 200, clamped to URX.
					x = rootSession.LLX + (double)(m_columnNumber*IMAGE_TILE_SIZE)/(double)this.address[2]*rootSession.Width;
					x1 = x + (double)IMAGE_TILE_SIZE/this.address[2]*rootSession.Width;
					if(x1>rootSession.URX)
					{
						x1 = rootSession.URX;
					}

					y1 = rootSession.URY - (double)(m_rowNumber*IMAGE_TILE_SIZE)/this.address[3]*rootSession.Height;
					y = y1 - (double)IMAGE_TILE_SIZE/this.address[3]*rootSession.Height;
					if(y<rootSession.LLY)
					{
						y = rootSession.LLY;
					}
				}
				break;
				// At 90 degrees rows advance along x and columns along y from the bottom, so pixel
				// height (address[3]) scales x and pixel width (address[2]) scales y.
				case 90:
				case - 270:
				{
					x = rootSession.LLX + (double)(m_rowNumber*IMAGE_TILE_SIZE)/this.address[3]*rootSession.Width;
					x1 = x + (double)IMAGE_TILE_SIZE/this.address[3]*rootSession.Width;
					if(x1>rootSession.URX)
					{
						x1 = rootSession.URX;
					}

					y = rootSession.LLY + (double)(m_columnNumber*IMAGE_TILE_SIZE)/(double)this.address[2]*rootSession.Height;
					y1 = y + (double)IMAGE_TILE_SIZE/this.address[2]*rootSession.Height;
					if(y1>rootSession.URY)
					{
						y1 = rootSession.URY;
					}
				}
				break;
				// At 180 degrees columns count leftward from URX and rows upward from LLY.
				case 180:
				case - 180:
				{
					x1 = rootSession.URX - (double)(m_columnNumber*IMAGE_TILE_SIZE)/(double)this.address[2]*rootSession.Width;
					x = x1 - (double)IMAGE_TILE_SIZE/this.address[2]*rootSession.Width;
					if(x<rootSession.LLX)
					{
						x = rootSession.LLX;
					}

					y = rootSession.LLY + (double)(m_rowNumber*IMAGE_TILE_SIZE)/this.address[3]*rootSession.Height;
					y1 = y + (double)IMAGE_TILE_SIZE/this.address[3]*rootSession.Height;
					if(y1>rootSession.URY)
					{
						y1 = rootSession.URY;
					}
				}
				break;
				// At 270 degrees columns run down from URY and rows leftward from URX; the last
				// tile in each direction is clamped to the rectangle.
				case 270:
				case - 90:
				{
					y1 = rootSession.URY - (double)(m_columnNumber*IMAGE_TILE_SIZE)/this.address[2]*rootSession.Height;
					y = y1 - (double)IMAGE_TILE_SIZE/this.address[2]*rootSession.Height;
					if(y<rootSession.LLY)
					{
						y = rootSession.LLY;
					}

					x1 = rootSession.URX - (double)(m_rowNumber*IMAGE_TILE_SIZE)/this.address[3]*rootSession.Width;
					x = x1 - (double)IMAGE_TILE_SIZE/this.address[3]*rootSession.Width;
					if(x<rootSession.LLX)
					{
						x = rootSession.LLX;
					}
				}
				break;
			}

			// The tile's page rectangle is stored in lineCount.
			this.lineCount = new PdfStandardRectangle(x, y, x1, y1);
		}

		public override string ToString()
		{
			// The format string is read from the PartitionTable resource data; the arguments are
			// page index, row and column.
			return string.Format(PartitionTable.RegisterOutline(173), m_pageIndex, m_rowNumber, m_columnNumber);
		}
	}
}
