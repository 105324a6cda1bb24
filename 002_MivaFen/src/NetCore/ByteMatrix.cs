/*
 * Holds a width-by-height grid of signed bytes as one array per row, indexed as values[y][x] while
 * Get and Set take x first. Cells start at zero; Clear fills them with any value, and
 * ToDisplayString prints only 0 and 1 as digits, showing all other values as blanks.
 */
using System.Text;

namespace MivaFen.NetCore
{
	/// <summary>
	/// A two-dimensional array of signed bytes.
	/// </summary>
	sealed class ByteMatrix
	{
		private sbyte[][] values;
		private int width;
		private int height;

		internal ByteMatrix(int width, int height)
		{
			this.values = new sbyte[height][];

			for (int r = 0; r < height; r++)
			{
				this.values[r] = new sbyte[width];
			}
			this.width = width;
			this.height = height;
		}

		internal int GetHeight()
		{
			return this.height;
		}

		internal int GetWidth()
		{
			return this.width;
		}

		internal sbyte Get(int x, int y)
		{
			return this.values[y][x];
		}

		internal sbyte[][] GetArray()
		{
			return this.values;
		}

		internal void Set(int x, int y, sbyte t)
		{
			this.values[y][x] = t;
		}

		internal void Set(int x, int y, int t)
		{
			// The cast keeps only the low 8 bits, so in an unchecked context 255 is stored as -1.
			this.values[y][x] = (sbyte)t;
		}

		internal void Clear(sbyte value)
		{
			for (int y = 0; y < this.height; y++)
			{
				for (int x = 0; x < this.width; x++)
				{
					this.values[y][x] = value;
				}
			}
		}

		public string ToDisplayString()
		{
			StringBuilder sb = new StringBuilder(2 * this.width * this.height + 2);
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < this.width; x++)
				{
					switch (this.values[y][x])
					{
						case 0:
							sb.Append(" 0");
							break;
						case 1:
							sb.Append(" 1");
							break;
						// Any value other than 0 or 1, such as a negative one, prints as two
						// spaces, keeping each cell two characters wide.
						default:
							sb.Append("  ");
							break;
					}
				}
				sb.Append('\n');
			}
			return sb.ToString();
		}
	}
}
