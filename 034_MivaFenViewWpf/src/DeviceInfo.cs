/*
 * Describes one tile of a rendered page, identified by the invoker's page index plus a byte row
 * and column. The constructor packs these three values into a single key. ClearDirectory maps the
 * tile's 512-pixel cell onto the page rectangle in previousVersion for the given rotation and
 * stores the result in generatorLength.
 */
namespace MivaFen.View.Wpf
{
	using MivaFen;
	using MivaFen.Graphics;

	internal class DeviceInfo
	{
		#region [.fields.]

		/// <summary>
		/// The tile edge in pixels; ClearDirectory also uses the literal 512.0 for the same size.
		/// </summary>
		internal const int lastPropStore = 512;
		/// <summary>
		/// A shift of 16 that places the page index above the row and column in the key.
		/// </summary>
		internal const int userDataSet = 1 << 4;
		private PluginInvoker invoker;
		private int key;
		private int pageIndex;
		private int row;
		private int column;

		internal bool firstUrl;
		internal int sessionEnabled;
		internal int logCollection;
		internal int lineID;
		internal int rootUri;
		internal int[] childCategory;
		internal PdfStandardRectangle previousVersion;
		internal int currentOptions;
		internal PdfStandardRectangle generatorLength;

		#endregion

		#region [.ctor().]

		internal DeviceInfo(PluginInvoker invoker, byte row, byte column)
		{
			this.invoker = invoker;
			pageIndex = invoker.sessionEnabled.ChangeOutline;
			this.row = row;
			this.column = column;
			// Row and column each fit in 8 bits below the page index, so page 3, row 2, column 5
			// gives 196608 + 512 + 5 = 197125.
			key = (pageIndex << DeviceInfo.userDataSet) + (row << 8) + column;
		}

		#endregion

		#region [.properties.]

		internal PluginInvoker ExitResource
		{
			get
			{
				return invoker;
			}
			set
			{
				invoker = value;
			}
		}

		internal int FreeContext
		{
			get
			{
				return key;
			}
		}

		internal int ReduceBookmark
		{
			get
			{
				return pageIndex;
			}
		}

		internal int ExitMethod
		{
			get
			{
				return row;
			}
		}

		internal int DisconnectIcon
		{
			get
			{
				return column;
			}
		}

		#endregion

		#region [.methods.]

		internal void ClearDirectory(int rotation)
		{
			double lLX = previousVersion.LLX;
			double lLY = previousVersion.LLY;
			double uRX = previousVersion.URX;
			double uRY = previousVersion.URY;

			// childCategory[2] and [3] act as the full pixel width and height; any rotation not
			// listed keeps the whole previousVersion rectangle.
			switch(rotation)
			{
				case 0:
				case 360:
					{
						// With no rotation, childCategory[2] 1024, Width 612, LLX 0 and URX 612,
						// column 1 gives lLX 306 and uRX 612, the right half.
						lLX = previousVersion.LLX + (double)(column * DeviceInfo.lastPropStore) / (double)childCategory[2] * previousVersion.Width;
						uRX = lLX + 512.0 / (double)childCategory[2] * previousVersion.Width;

						if(uRX > previousVersion.URX)
						{
							uRX = previousVersion.URX;
						}

						// Rows count down from the top edge, and the bottom is clamped to LLY for
						// a short last row.
						uRY = previousVersion.URY - (double)(row * DeviceInfo.lastPropStore) / (double)childCategory[3] * previousVersion.Height;
						lLY = uRY - 512.0 / (double)childCategory[3] * previousVersion.Height;

						if(lLY < previousVersion.LLY)
						{
							lLY = previousVersion.LLY;

						}

						break;
					}
				case 90:
				case -270:
					{
						// At 90 degrees, rows run along x and columns up y, so each extent uses
						// the swapped childCategory entry.
						lLX = previousVersion.LLX + (double)(row * DeviceInfo.lastPropStore) / (double)childCategory[3] * previousVersion.Width;
						uRX = lLX + 512.0 / (double)childCategory[3] * previousVersion.Width;

						if(uRX > previousVersion.URX)
						{
							uRX = previousVersion.URX;
						}

						lLY = previousVersion.LLY + (double)(column * DeviceInfo.lastPropStore) / (double)childCategory[2] * previousVersion.Height;
						uRY = lLY + 512.0 / (double)childCategory[2] * previousVersion.Height;

						if(uRY > previousVersion.URY)
						{
							uRY = previousVersion.URY;
						}

						break;
					}
				case 180:
				case -180:
					{
						// At 180 degrees, columns run leftward from URX and rows upward from LLY.
						uRX = previousVersion.URX - (double)(column * DeviceInfo.lastPropStore) / (double)childCategory[2] * previousVersion.Width;
						lLX = uRX - 512.0 / (double)childCategory[2] * previousVersion.Width;

						if(lLX < previousVersion.LLX)
						{
							lLX = previousVersion.LLX;
						}

						lLY = previousVersion.LLY + (double)(row * DeviceInfo.lastPropStore) / (double)childCategory[3] * previousVersion.Height;
						uRY = lLY + 512.0 / (double)childCategory[3] * previousVersion.Height;

						if(uRY > previousVersion.URY)
						{
							uRY = previousVersion.URY;
						}

						break;
					}
				case 270:
				case -90:
					{
						// At 270 degrees, columns run down from URY and rows leftward from URX.
						uRY = previousVersion.URY - (double)(column * DeviceInfo.lastPropStore) / (double)childCategory[2] * previousVersion.Height;
						lLY = uRY - 512.0 / (double)childCategory[2] * previousVersion.Height;

						if(lLY < previousVersion.LLY)
						{
							lLY = previousVersion.LLY;
						}

						uRX = previousVersion.URX - (double)(row * DeviceInfo.lastPropStore) / (double)childCategory[3] * previousVersion.Width;
						lLX = uRX - 512.0 / (double)childCategory[3] * previousVersion.Width;

						if(lLX < previousVersion.LLX)
						{
							lLX = previousVersion.LLX;
						}

						break;
					}
			}

			generatorLength = new PdfStandardRectangle(lLX, lLY, uRX, uRY);
		}

		#endregion

		#region [.ToString().]

		public override string ToString()
		{
			// The format string comes from the resource table at offset 237 and receives the page
			// index, row and column.
			return (string.Format(VectorInvoker.ExtractEditor(237),
				pageIndex,
				row,
				column));
		}

		#endregion
	}
}
