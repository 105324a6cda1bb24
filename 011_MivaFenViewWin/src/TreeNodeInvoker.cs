/*
 * Identifies one tile of a page rendering by page index, row and column, packed into a single int
 * key that ContextEditor and FunctionProvider use as a dictionary key. RegisterBookmark turns the
 * tile's row and column into a rectangle in page space for the page rotation. It uses
 * categoryToken[2] and categoryToken[3] as the full rendered width and height and uriLength as the
 * page box. The public fields are filled by callers and passed by ViewSerializer to the tile
 * renderer.
 */
using MivaFen.Graphics;
using MivaFen.View;

using SD = System.Drawing;
using WF = System.Windows.Forms;

namespace MivaFen.View.Win
{
	/// <summary>
	/// Ключ для графа тайлов рендеринга (относительно документа, страницы)
	/// </summary>
	internal class TreeNodeInvoker
	{
		/// <summary>
		/// Размер тайла
		/// </summary>
		internal const int outputAvailable = 512;

		/// <summary>
		/// Число разрядов, на которое в ключе сдвигается индекс страницы
		/// </summary>
		internal const int lastId = 16;


		/// <summary>
		/// Создание ключа для графа тайлов рендринга
		/// </summary>
		/// <param name="layer">Слой страницы</param>
		/// <param name="row">Строка тайла на странице</param>
		/// <param name="column">Столбец тайла на странице</param>
		internal TreeNodeInvoker(NodeTree layer, byte row, byte column)
		{
			this.layer = layer;
			this.pageIndex = layer.reason.SearchAspect; //индекс страницы в документе
			this.row = row;
			this.column = column;

			// Row and column are bytes, so they fill the low 16 bits without collision: page 3,
			// row 2, column 5 gives 196608 + 512 + 5 = 197125. Keys stay positive and distinct for
			// page indices below 32768.
			this.key = (this.pageIndex << TreeNodeInvoker.lastId) + (row << 8) + column;
		}


		internal NodeTree ExitProject
		{
			get { return layer; }
			set { layer = value; }
		}


		internal int SelectProject
		{
			get { return key; }
		}


		internal int BuildPackage
		{
			get { return pageIndex; }
		}


		internal int IncreaseWindow
		{
			get { return row; }
		}

		internal int SelectAction
		{
			get { return column; }
		}


		/// <summary>
		/// Вычисляет и запоминает положение прямоугольной области рендеринга текущего тайла относительно страницы
		/// </summary>
		/// <param name="rotation">Угол поворота</param>
		internal void RegisterBookmark(int rotation)
		{
			double llx = uriLength.LLX;
			double lly = uriLength.LLY;
			double urx = uriLength.URX;
			double ury = uriLength.URY;

			switch (rotation)
			{
				case 0:
				case 360:
				{
					// Columns advance from LLX and rows from URY downward, so row 0 is the top
					// strip. With categoryToken[2] = 1224 and a page width of 612, column 1 spans
					// 256 to 512 units from LLX, clipped at URX.
					llx = uriLength.LLX + ((double)((this.column * TreeNodeInvoker.outputAvailable)) / categoryToken[2] * uriLength.Width);
					urx = llx + ((double)TreeNodeInvoker.outputAvailable / categoryToken[2] * uriLength.Width);

					if (urx > uriLength.URX)
						urx = uriLength.URX;

					ury = uriLength.URY - ((double)((this.row * TreeNodeInvoker.outputAvailable)) / categoryToken[3] * uriLength.Height);
					lly = ury - ((double)TreeNodeInvoker.outputAvailable / categoryToken[3] * uriLength.Height);

					if (lly < uriLength.LLY)
						lly = uriLength.LLY;

					break;
				}

				case 90:
				case -270:
				{
					// At 90 degrees, rows advance along x from LLX and columns along y from LLY,
					// each scaled by the other pixel dimension.
					llx = uriLength.LLX + ((double)((this.row * TreeNodeInvoker.outputAvailable)) / categoryToken[3] * uriLength.Width);
					urx = llx + ((double)TreeNodeInvoker.outputAvailable / categoryToken[3] * uriLength.Width);

					if (urx > uriLength.URX)
						urx = uriLength.URX;

					lly = uriLength.LLY + ((double)((this.column * TreeNodeInvoker.outputAvailable)) / categoryToken[2] * uriLength.Height);
					ury = lly + ((double)TreeNodeInvoker.outputAvailable / categoryToken[2] * uriLength.Height);

					if (ury > uriLength.URY)
						ury = uriLength.URY;

					break;
				}

				case 180:
				case -180:
				{
					// At 180 degrees, columns advance leftward from URX and rows upward from LLY.
					urx = uriLength.URX - ((double)((this.column * TreeNodeInvoker.outputAvailable)) / categoryToken[2] * uriLength.Width);
					llx = urx - ((double)TreeNodeInvoker.outputAvailable / categoryToken[2] * uriLength.Width);

					if (llx < uriLength.LLX)
						llx = uriLength.LLX;

					lly = uriLength.LLY + ((double)((this.row * TreeNodeInvoker.outputAvailable)) / categoryToken[3] * uriLength.Height);
					ury = lly + ((double)TreeNodeInvoker.outputAvailable / categoryToken[3] * uriLength.Height);

					if (ury > uriLength.URY)
						ury = uriLength.URY;

					break;
				}

				case 270:
				case -90:
				{
					// At 270 degrees, columns advance downward from URY and rows leftward from
					// URX.
					ury = uriLength.URY - ((double)((this.column * TreeNodeInvoker.outputAvailable)) / categoryToken[2] * uriLength.Height);
					lly = ury - ((double)TreeNodeInvoker.outputAvailable / categoryToken[2] * uriLength.Height);

					if (lly < uriLength.LLY)
						lly = uriLength.LLY;

					urx = uriLength.URX - ((double)((this.row * TreeNodeInvoker.outputAvailable)) / categoryToken[3] * uriLength.Width);
					llx = urx - ((double)TreeNodeInvoker.outputAvailable / categoryToken[3] * uriLength.Width);

					if (llx < uriLength.LLX)
						llx = uriLength.LLX;

					break;
				}
			}

			// For a rotation matching no case, the rectangle stays the whole uriLength box.
			this.lastOutput = new Graphics.PdfStandardRectangle(llx, lly, urx, ury);
		}

		public override string ToString()
		{
			// The format comes from the string table at offset 301, with page, row and column as
			// its arguments.
			return string.Format(TextFileQueue.OrderCondition(301), this.pageIndex, this.row, this.column);
		}

		/// <summary>
		/// ViewSerializer builds the bounding box from [0], [1], [0]+[2] and [1]+[3];
		/// RegisterBookmark divides by [2] and [3], so these must not be zero.
		/// </summary>
		internal int[] categoryToken;

		internal PdfStandardRectangle uriLength;

		internal int namesLength;

		internal PdfStandardRectangle lastOutput;

		/// <summary>
		/// Слой страницы
		/// </summary>
		private NodeTree layer;


		/// <summary>
		/// Ключ
		/// </summary>
		private int key;


		/// <summary>
		/// Индекс страницы в документе
		/// </summary>
		private int pageIndex;


		/// <summary>
		/// Строка тайла на странице
		/// </summary>
		private int row;


		/// <summary>
		/// Столбец тайла на странице
		/// </summary>
		private int column;

		internal bool rootReason;

		internal int reason;

		internal int categoryLength;

		internal int childOutput;

		internal int windowDisposed;
	}
}
