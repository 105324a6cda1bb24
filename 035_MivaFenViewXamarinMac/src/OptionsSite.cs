/*
 * Describes one tile of a page: page index, row and column packed into an id, pixel bounds, a
 * screen box, the page box and rotation, and the PDF-space box to render. DetachPlugin derives
 * that render box from the page box, the row and column and a rotation, and DatabaseScope passes
 * it to the tile renderer with the other fields. ToString formats page, row and column with a
 * format string read from the ServerOptions string table.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Mac
{
	internal class OptionsSite
	{
		/// <summary>
		/// Tile step in pixels used by DetachPlugin: column n starts n times this value into the
		/// full rendered width.
		/// </summary>
		internal const int logPosition = 512;
		internal const int lineCollection = 16;

		ToolbarList receiver;

		int id;
		int pageIndex;
		int row;
		int column;

		internal bool uriAvailable;

		internal OptionsSite(ToolbarList receiver, byte row, byte col)
		{
			this.receiver = receiver;
			this.pageIndex = receiver.syncObjectEnabled.NavigateStub;
			this.row = row;
			this.column = col;
            // Page goes in the upper bits and row and column in one byte each, since both arrive
            // as bytes; page 3, row 2, column 5 gives 196608 + 512 + 5 = 197125.
            this.id = (pageIndex << lineCollection) + (row << 8) + col;
		}

		internal ToolbarList SplitToolbar
		{
			get { return receiver; }
			set { receiver = value; }
		}

		internal int syncObjectEnabled;

		internal int dataAvailable;

		internal int idID;

		/// <summary>
		/// Four ints read as x, y, width and height; DetachPlugin reads indexes 2 and 3 as the full
		/// width and height at which the page is rendered.
		/// </summary>
		internal int[] categoryList;

		internal int SortDisk
		{
			get { return id; }
		}

		internal int ClearPage
		{
			get { return pageIndex; }
		}

		internal int QuoteSelection
		{
			get { return row; }
		}

		internal int DisableTeltanex
		{
			get { return column; }
		}

		internal int colorList;

		internal PdfStandardRectangle generatorEnabled;

		internal int versionAvailable;

		internal PdfStandardRectangle lastGenerator;

		/// <summary>
		/// The locals width and height act as the right and top edges; a rotation that matches no
		/// case leaves the full page box.
		/// </summary>
		internal void DetachPlugin(int desiredRotation)
		{
            double x = generatorEnabled.LLX;
            double y = generatorEnabled.LLY;
            double width = generatorEnabled.URX;
            double height = generatorEnabled.URY;

            switch(desiredRotation)
            {
                case 360:
                case 0:
                    // For page box 0, 0, 612, 792 rendered at 1224 by 1584, column 1 and row 0
                    // give x 256, right 512, top 792 and bottom 536; a tile that runs past the
                    // page is clamped to its edge.
                    x = generatorEnabled.LLX + (double)(column * logPosition) / categoryList[2] * generatorEnabled.Width;
                    width = x + ((double)logPosition / categoryList[2] * generatorEnabled.Width);
                    if(width > generatorEnabled.URX)
                    {
                        width = generatorEnabled.URX;
                    }

                    height = generatorEnabled.URY - (double)(row * logPosition) / categoryList[3] * generatorEnabled.Height;
                    y = height - ((double)logPosition / categoryList[3] * generatorEnabled.Height);
                    if (y < generatorEnabled.LLY)
                    {
                        y = generatorEnabled.LLY;
                    }

                    break;

                case 90:
                case -270:
                    // At 90 degrees rows step along x using the rendered height, and columns step
                    // up from the bottom using the rendered width.
                    x = generatorEnabled.LLX + (double)(row * logPosition) / categoryList[3] * generatorEnabled.Width;
                    width = x + ((double)logPosition / categoryList[3] * generatorEnabled.Width);
                    if (width > generatorEnabled.URX)
                    {
                        width = generatorEnabled.URX;
                    }

                    y = generatorEnabled.LLY + (double)(column * logPosition) / categoryList[2] * generatorEnabled.Height;
                    height = y + ((double)logPosition / categoryList[2] * generatorEnabled.Height);
                    if (height > generatorEnabled.URY)
                    {
                        height = generatorEnabled.URY;
                    }
                    break;

                case 180:
                case -180:
                    // At 180 degrees columns step leftward from the right edge and rows step
                    // upward from the bottom.
                    width = generatorEnabled.URX - (double)(column * logPosition) / categoryList[2] * generatorEnabled.Width;
                    x = width - ((double)logPosition / categoryList[2] * generatorEnabled.Width);
                    if (x < generatorEnabled.LLX)
                    {
                        x = generatorEnabled.LLX;
                    }

                    y = generatorEnabled.LLY + (double)(row * logPosition) / categoryList[3] * generatorEnabled.Height;
                    height = y + ((double)logPosition / categoryList[3] * generatorEnabled.Height);
                    if (height > generatorEnabled.URY)
                    {
                        height = generatorEnabled.URY;
                    }
                    break;

                case 270:
                case -90:
                    // At 270 degrees columns step down from the top and rows step leftward from
                    // the right edge.
                    height = generatorEnabled.URY - (double)(column * logPosition) / categoryList[2] * generatorEnabled.Height;
                    y = height - ((double)logPosition / categoryList[2] * generatorEnabled.Height);
                    if (y < generatorEnabled.LLY)
                    {
                        y = generatorEnabled.LLY;
                    }

                    width = generatorEnabled.URX - (double)(row * logPosition) / categoryList[3] * generatorEnabled.Width;
                    x = width - ((double)logPosition / categoryList[3] * generatorEnabled.Width);
                    if (x < generatorEnabled.LLX)
                    {
                        x = generatorEnabled.LLX;
                    }
                    break;
            }

            lastGenerator = new PdfStandardRectangle(x, y, width, height);
		}

        public override string ToString()
        {
            return string.Format(ServerOptions.UncheckRegistry(173), pageIndex, row, column);
        }
    }
}
