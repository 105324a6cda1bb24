/*
 * Describes one tile of a page: its page, row and column, its pixel bounds and its page-space
 * rectangles, with the first three packed into the integer key the caches use. ToggleGroup
 * computes the page-space rectangle the tile covers under a given rotation. ToString formats page,
 * row and column with a format string read from the DiskSerializer table.
 */
using System.Drawing.Imaging;
using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
	internal class TeltanexConverter
	{
		internal const int captionLength = 512;
		/// <summary>
		/// Shift that places the page index above the row and column bytes in the key.
		/// </summary>
		internal const int previousUrl = 16;
		private ContextOptions options;
		private int key;
		private int pageIndex;
		private int row;
		private int column;
		internal bool userDataCache;
		internal int activePropStore;
		internal int currentOptions;
		internal int logAvailable;
		internal int categoryID;
		internal int[] valuesID;
		internal PdfStandardRectangle idCollection;
		internal int lockID;
		internal PdfStandardRectangle messageSet;
		internal TeltanexConverter(ContextOptions options, byte row, byte column)
		{
			this.options = options;
			pageIndex = options.activePropStore.SortDrive;
			this.row = row;
			this.column = column;
			// Packs the page index from bit 16 up, the row into bits 8 to 15 and the column into
			// the low byte; page 3, row 2, column 5 gives 196608 + 512 + 5 = 197125. Because row
			// and column are bytes they cannot collide, but the page index must stay below 32768
			// for the key to stay positive.
			key = (pageIndex << TeltanexConverter.previousUrl) + (row << 8) + column;
		}

		internal ContextOptions CheckSolution
		{
			get
			{
				return options;
			}
			set
			{
				options = value;
			}
		}

		internal int BatchBuildDeployment
		{
			get
			{
				return key;
			}
		}

		internal int CheckAspect
		{
			get
			{
				return pageIndex;
			}
		}

		internal int AllocateDevice
		{
			get
			{
				return row;
			}
		}

		internal int EditDomain
		{
			get
			{
				return column;
			}
		}

		/// <summary>
		/// valuesID[2] and valuesID[3] act as the full pixel width and height; each tile spans 512
		/// of those pixels, is scaled onto idCollection and is clamped to its edges. With
		/// valuesID[2] = 1200 and column 2, lox lies 1024/1200 = 0.853 of the width from LLX, and
		/// hix adds 0.427 of the width before being clamped to URX.
		/// </summary>
		internal void ToggleGroup(int rotation)
		{
			double lox = idCollection.LLX;
			double loy = idCollection.LLY;
			double hix = idCollection.URX;
			double hiy = idCollection.URY;

			switch (rotation)
			{
				case 0:
				case 360:
					{
						lox = idCollection.LLX + ((double) column * TeltanexConverter.captionLength / this.valuesID[2]) * idCollection.Width;
						hix = lox + (512d / valuesID[2]) * idCollection.Width;
						if (hix > idCollection.URX)
						{
							hix = idCollection.URX;
						}

						hiy = idCollection.URY - ((double) row * TeltanexConverter.captionLength / this.valuesID[3]) * idCollection.Height;
						loy = hiy - (512d / valuesID[3]) * idCollection.Height;
						if (loy < idCollection.LLY)
						{
							loy = idCollection.LLY;
						}
						break;
					}

				// At 90 degrees the row advances x from the left edge, and the column advances y
				// upward from the bottom.
				case 90:
				case -270:
					{
						lox = idCollection.LLX + ((double) row * TeltanexConverter.captionLength / this.valuesID[3]) * idCollection.Width;
						hix = lox + (512d / valuesID[3]) * idCollection.Width;
						if (hix > idCollection.URX)
						{
							hix = idCollection.URX;
						}

						loy = idCollection.LLY + ((double) column * TeltanexConverter.captionLength / this.valuesID[2]) * idCollection.Height;
						hiy = loy + (512d / valuesID[2]) * idCollection.Height;
						if (hiy > idCollection.URY)
						{
							hiy = idCollection.URY;
						}
						break;
					}

				// At 180 degrees columns run leftward from the right edge, and rows run upward
				// from the bottom.
				case 180:
				case -180:
					{
						hix = idCollection.URX - ((double) column * TeltanexConverter.captionLength / this.valuesID[2]) * idCollection.Width;
						lox = hix - (512d / valuesID[2]) * idCollection.Width;
						if (lox < idCollection.LLX)
						{
							lox = idCollection.LLX;
						}

						loy = idCollection.LLY + ((double) row * TeltanexConverter.captionLength / this.valuesID[3]) * idCollection.Height;
						hiy = loy + (512d / valuesID[3]) * idCollection.Height;
						if (hiy > idCollection.URY)
						{
							hiy = idCollection.URY;
						}
						break;
					}

				// At 270 degrees columns run downward from the top, and rows run leftward from the
				// right edge.
				case 270:
				case -90:
					{
						hiy = idCollection.URY - ((double) column * TeltanexConverter.captionLength / this.valuesID[2]) * idCollection.Height;
						loy = hiy - (512d / valuesID[2]) * idCollection.Height;
						if (loy < idCollection.LLY)
						{
							loy = idCollection.LLY;
						}

						hix = idCollection.URX - ((double) row * TeltanexConverter.captionLength / this.valuesID[3]) * idCollection.Width;
						lox = hix - (512d / valuesID[3]) * idCollection.Width;
						if (lox < idCollection.LLX)
						{
							lox = idCollection.LLX;
						}
						break;
					}
			}
			// Any other rotation leaves messageSet equal to the whole idCollection rectangle.
			messageSet = new PdfStandardRectangle(lox, loy, hix, hiy);
		}

		override public string ToString()
		{
			return string.Format(DiskSerializer.FindBitmap(301), pageIndex, row, column);
		}
	}
}
