/*
 * Holds a grid's overall width and height, its region width and height, and four codeword counts,
 * all fixed by the constructor and read back through properties; four properties derive region
 * counts and interior sizes.
 */
namespace MivaFen.Mono
{
	class BookmarkContext
	{
		int width;
		int height;
		int regionHeight;
		int regionWidth;
		int dataCodewords;
		int errorCodewords;
		int dataBlockSize;
		int errorBlockSize;

		internal BookmarkContext(int width, int height, int regionHeight, int regionWidth, int dataCodewords, int errorCodewords, int dataBlockSize, int errorBlockSize)
		{
			this.width = width;
			this.height = height;
			this.regionHeight = regionHeight;
			this.regionWidth = regionWidth;
			this.dataCodewords = dataCodewords;
			this.errorCodewords = errorCodewords;
			this.dataBlockSize = dataBlockSize;
			this.errorBlockSize = errorBlockSize;
		}

		internal int SearchBitmap
		{
			get
			{
				return this.width;
			}
		}

		internal int AllocateProject
		{
			get
			{
				return this.height;
			}
		}

		internal int ReplacePane
		{
			get
			{
				// Subtracts two region widths and divides by the region width, truncating; for
				// width 40 and regionWidth 10 this gives (40 - 20) / 10 = 2, and a zero
				// regionWidth throws DivideByZeroException.
				return ((this.width - (2 * this.regionWidth)) / this.regionWidth);
			}
		}

		internal int ConnectDrive
		{
			get
			{
				return ((this.height - (2 * this.regionHeight)) / this.regionHeight);
			}
		}

		internal int ShowBuilder
		{
			get
			{
				return this.regionHeight;
			}
		}

		internal int EnableDirectory
		{
			get
			{
				return this.regionWidth;
			}
		}

		internal int ViewOutline
		{
			get
			{
				// With the numbers above this is 2 * 10 = 20.
				return this.ReplacePane * this.regionWidth;
			}
		}

		internal int DeleteActivator
		{
			get
			{
				return this.ConnectDrive * this.regionHeight;
			}
		}

		internal int ReduceReference
		{
			get
			{
				return this.dataCodewords;
			}
		}

		internal int PrintFile
		{
			get
			{
				return this.errorCodewords;
			}
		}

		internal int UpdateNetwork
		{
			get
			{
				return this.dataBlockSize;
			}
		}

		internal int InsertTeltanex
		{
			get
			{
				return this.errorBlockSize;
			}
		}
	}
}
