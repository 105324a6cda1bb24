/*
 * Stores a width-by-height grid of signed byte cells as one array per row, indexed [y][x]. It
 * offers reads of the sizes and of single cells, writes to one cell or to every cell, and a text
 * dump with one line per row.
 */
using System.Linq;
using System.Text;
using MivaFen;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Xamarin.iOS
{
	internal sealed class ActivatorTree
	{
		// Fields
		private sbyte[][] cells;
		private int width;
		private int height;

		// Methods
		internal ActivatorTree(int width, int height)
		{
			// Rows are allocated first, so in every accessor the outer index is y and the inner
			// index is x.
			this.cells = new sbyte[height][];
			for (int i = 0; i < height; i++)
			{
				this.cells[i] = new sbyte[width];
			}
			this.width = width;
			this.height = height;
		}

		internal int InsertBookmark()
		{
			return this.height;
		}

		internal int CloneClient()
		{
			return this.width;
		}

		internal sbyte SortVector(int x, int y)
		{
			return this.cells[y][x];
		}

		/// <summary>
		/// Returns the live array rather than a new one, so writes through it change this grid.
		/// </summary>
		internal sbyte[][] AddIcon()
		{
			return this.cells;
		}

		internal void InsertMenu(int x, int y, sbyte value)
		{
			this.cells[y][x] = value;
		}

		internal void InsertMenu(int x, int y, int value)
		{
			this.cells[y][x] = (sbyte)value;
		}

		internal void ToggleToolbox(sbyte value)
		{
			for (int i = 0; i < this.height; i++)
			{
				for (int j = 0; j < this.width; j++)
				{
					this.cells[i][j] = value;
				}
			}
		}

		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder(2 * this.width * this.height + 2);
			for (int i = 0; i < this.height; i++)
			{
				for (int j = 0; j < this.width; j++)
				{
					// Cells holding 0 and cells holding 1 each get their own string, and every
					// other value shares a third.
					switch (this.cells[i][j])
					{
					case 0:
						stringBuilder.Append(DirectoryOptions.FreeControl(79401));
						break;
					case 1:
						stringBuilder.Append(DirectoryOptions.FreeControl(79406));
						break;
					default:
						stringBuilder.Append(DirectoryOptions.FreeControl(79263));
						break;
					}
				}
				stringBuilder.Append('\n');
			}
			return stringBuilder.ToString();
		}
	}
}
